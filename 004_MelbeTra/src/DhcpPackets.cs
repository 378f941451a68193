/*
 * Exposes a raw BOOTP/DHCP message as read-only properties, read from rawData at the DhcpFields
 * offsets and rendered with ByteConvert. Every access recomputes its value, and the options are
 * parsed again each time Option is read. The constructor checks nothing, so a short array fails
 * only when a property past its end is read.
 */
using System;
using System.Collections.Generic;

namespace MelbeTra
{
    public class DhcpPackets
    {
        public byte[] rawData { get; set; }
        public DhcpPackets(byte[] dhcpData)
        {
            this.rawData = dhcpData;
        }
        public byte OP
        {
            get{
                return this.rawData[DhcpFields.OPPostion];
            }
        }
        public HardLayers HType
        {
            get{
                return (HardLayers) this.rawData[DhcpFields.HTypePostion];
            }
        }
        public byte HLen
        {
            get{
                return this.rawData[DhcpFields.HLenPostion];
            }
        }
        public byte Hops
        {
            get{
                return this.rawData[DhcpFields.HopsPostion];
            }
        }
        /// <summary>
        /// Transaction ID as "0x" plus uppercase hex of bytes 4 to 7: 12 34 56 78 gives
        /// "0x12345678".
        /// </summary>
        public string XID
        {
            get{
                byte[] byteArry = ByteConvert.getSubByteArry(this.rawData,DhcpFields.XIDPostion,
                    DhcpFields.XID);
                string ret = "0x";
                foreach(var b in byteArry)
                {
                    ret += b.ToString("X2");
                }
                return ret;
            }
        }
        public UInt16 Secs
        {
            get{
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData,
                    DhcpFields.secsPostion,DhcpFields.secs));
            }
        }
        public UInt16 Flags
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData,
                    DhcpFields.flagsPostion, DhcpFields.flags));
            }
        }
        /// <summary>
        /// Returns the top bit of the flags field, 1 or 0.
        /// </summary>
        public int Unicast
        {
            get
            {
                byte b = this.rawData[DhcpFields.flagsPostion];
                
                return b>>7;
            }
        }
        public string CiAddr
        {
            get
            {
                return ByteConvert.getIPv4Address(this.rawData,DhcpFields.CIPAddPostion);
            }
        }
        public string YiAddr
        {
            get
            {
                return ByteConvert.getIPv4Address(this.rawData,DhcpFields.YIPAddPostion);
            }
        }
        public string SiAddr
        {
            get
            {
                return ByteConvert.getIPv4Address(this.rawData,DhcpFields.SIPAddPostion);
            }
        }
        public string GiAddr
        {
            get
            {
                return ByteConvert.getIPv4Address(this.rawData,DhcpFields.GIPAddPostion);
            }
        }
        /// <summary>
        /// Reads HLen bytes from offset 28 and joins them as colon-separated hex. HLen 6 gives
        /// "00:1A:2B:3C:4D:5E"; HLen 0 gives an empty string.
        /// </summary>
        public string CHaddr
        {
            get{
                byte[] byteArry = ByteConvert.getSubByteArry(this.rawData, DhcpFields.CHAddPostion,this.HLen);
                string ret = "";
                foreach(var b in byteArry)
                {
                    ret += b.ToString("X2") + ":";
                }
                return ret.TrimEnd(':');
            }
        }
        public string SName
        {
            get
            {   
                string str = ByteConvert.getNameEnd(this.rawData,DhcpFields.SnamePostion);
                // getNameEnd renders a field whose first byte is zero as ".", and that is reported
                // as "not given".
                if(string.IsNullOrEmpty(str)||str==".")
                {
                    str = "not given";
                }
                return str;
            }
        }
        public string File
        {
            get
            {
                string str = ByteConvert.getNameEnd(this.rawData,DhcpFields.filePostion);
                // Same empty-field rule as SName.
                if(string.IsNullOrEmpty(str)||str==".")
                {
                    str = "not given";
                }
                return str;
            }
        }
        public string MagicCookie
        {
            get
            {
                if(this.rawData.Length>=DhcpFields.optionPostion)
                {
                    // The four bytes at 236, shown through ToASCIIString, so unprintable bytes
                    // appear as dots. Data shorter than 236 bytes gives an empty string.
                    return ByteConvert.ToASCIIString(ByteConvert.getSubByteArry(rawData,DhcpFields.optionPostion,4));
                }
                else
                {
                    return "";
                }
            }
        }
        public List<DhcpOption> Option{
            get{
                if(this.rawData.Length>=DhcpFields.optionPostion)
                {
                    // Parses options from 240, just past the cookie. Data shorter than 236 returns
                    // null, so callers must handle both null and an empty list.
                    return DhcpOption.CreatOption(this.rawData, DhcpFields.optionPostion + 4);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
