/*
 * Treats the frame as starting with the PPP protocol field. The length of that field is found at
 * construction, and Protocol and PayloadData split rawData at that length.
 */
using System;
using System.Linq;

namespace MelbeTra
{
    public class PPPPacket
    {
        private int _headLength;
        public byte[] rawData { get; set; }
        public PPPPacket(byte[] data)
        {
            this.rawData = data;
            setHeadlength();
        }
        /// <summary>
        /// A protocol field ends at its first byte with the low bit set, so 00 21 gives 2 and 21
        /// alone gives 1. Up to five bytes are checked, and finding none throws from the
        /// constructor. Null data leaves the length at 0.
        /// </summary>
        private void setHeadlength()
        {
            if (this.rawData != null)
            {
                int length = 0;
                foreach (var b in this.rawData)
                {
                    length++;
                    if ((b & 0x01) == 0x01)
                    {
                        this._headLength = length;
                        return;
                    }
                    if (length > 4)
                    {
                        break;
                    }
                }
                throw new NotImplementedException("数据错误，未找到相关数据,");
            }
        }
        public int HeadLength
        {
            get
            {
                return this._headLength;
            }
        }
        public PPPProType Protocol
        {
            get
            {
                // Only 1- or 2-byte fields are decoded; any other length throws.
                if (this._headLength == 2)
                {
                    return (PPPProType)ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData, 0,
                        this._headLength));
                }
                else if (this._headLength == 1)
                {
                    return (PPPProType)this.rawData[0];
                }
                else
                {
                    throw new NotImplementedException("不可解析的协议格式");
                }
            }
        }
        public byte[] PayloadData 
        {
            get{
                // Bytes after the protocol field.
                return this.rawData.Skip(this._headLength).ToArray();
            }
        }
    }
}
