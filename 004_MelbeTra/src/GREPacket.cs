/*
 * Reads the fixed GRE header bits and protocol type from rawData on demand. Bits common to all
 * versions are read directly. A and Flags depend on Version and throw NotImplementedException for
 * versions they do not handle.
 */
using System;

namespace MelbeTra
{
    public class GREPacket
    {
        public byte[] rawData { get; set; }
        public GREPacket(byte[] data)
        {
            this.rawData = data;
        }
        public UInt16 CRKSsAFlagsVersion
        {
            get
            {
               // First two bytes as one big-endian value: 30 81 gives 0x3081.
               return  ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData, 0, 2));
            }
        }
        /*
         * C:                 1 bit
         R:                 1 bit
         K:                 1 bit
         S:                 1 bit
         s:                 1 bit
         Recur:             3 bits
         A:                 1 bit  
         */
        public UInt16 C
        {
            get
            {
                // Each bit getter masks byte 0 and shifts the bit down to 0 or 1. Byte 0x30 gives
                // K 1, S 1 and every other bit 0.
                return (UInt16)((this.rawData[0] & 0x80) >> 7);
            }
        }
        public UInt16 R
        {
            get
            {
                return (UInt16)((this.rawData[0] & 0x40) >> 6);
            }
        }
        public UInt16 K
        {
            get
            {
                return (UInt16)((this.rawData[0] & 0x20) >> 5);
            }
        }
        public UInt16 S
        {
            get
            {
                return (UInt16)((this.rawData[0] & 0x10) >> 4);
            }
        }
        public UInt16 s
        {
            get
            {
                return (UInt16)((this.rawData[0] & 0x08) >> 3);
            }
        }
        public UInt16 Recur
        {
            get
            {
                // Low three bits of byte 0, range 0 to 7.
                return (UInt16)(this.rawData[0] & 0x07);
            }
        }
        public GREVersion Version
        {
            get
            {
               // Low three bits of byte 1: byte 0x81 gives 1 before the cast to GREVersion.
               return (GREVersion)(this.rawData[1] & 0x07);
            }
        }
        public UInt16 A
        {
            get
            {
                // Bit 7 of byte 1, read only when Version is GREv1. Otherwise this getter, and
                // anything that uses it, throws.
                if (Version == GREVersion.GREv1)
                {
                    return (UInt16)((this.rawData[1] & 0x80) >> 7);
                }
                else
                {
                    throw new NotImplementedException("其他版本不支持！");
                }
            }
        }
        /*
         * version:           3 bits
         Flags:              5 bits
         */
        public UInt16 Flags
        {
            get
            {
                // Version 1 keeps bit 7 for A, so bits 6 to 3 remain. Version 0 uses bits 7 to 3,
                // so byte 0xF8 gives 31.
                if (Version == GREVersion.GREv1)
                {
                    return (UInt16)((this.rawData[1] & 0x78) >> 3);
                }
                else if (Version == GREVersion.GREv0)
                {
                    return (UInt16)((this.rawData[1] & 0xF8) >> 3);
                }
                else
                {
                    throw new NotImplementedException("未知的GRE版本！");
                }
            }
        }
        public EthernetProtocolType Protocol
        {
            get
            {
                // Big-endian 16 bits at offset 2: bytes 88 0B give 0x880B before the cast.
                return (EthernetProtocolType) ByteConvert.ToInt16(
                    ByteConvert.getSubByteArry(this.rawData, GREFields.ProtocolPostion,
                    GREFields.Protocol));
            }
        }
    }
}
