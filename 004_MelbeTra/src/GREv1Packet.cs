/*
 * Reads the version 1 GRE extension fields and finds where the payload starts after the header.
 * The sequence and acknowledgment numbers are optional, and the S and A bits decide their offsets.
 */
using System;
using System.Linq;

namespace MelbeTra
{
    public class GREv1Packet:GREPacket
    {
        public GREv1Packet(byte[] data):base(data)
        {
        }
        public UInt16 PayloadLength
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData, GREv1Fields.PayloadLengthPostion,
                    GREv1Fields.PayloadLength));
            }
        }
        //The Call ID field contains a value which is inserted by the PPTP client into the GRE header of all packets to do with the call.(two
        //Calls are unique if their combined Call IDs and IP addr are unique.
        public UInt16 CallID
        {
            get
            {
                return ByteConvert.ToInt16(ByteConvert.getSubByteArry(this.rawData, GREv1Fields.CallIDPostion,
                    GREv1Fields.CallID));
            }
        }
        public int SequenceNumber
        {
            get
            {
                // The sequence number exists only when S is 1 and sits at offset 8; otherwise this
                // throws NotImplementedException.
                if (S == 1)
                {
                    return ByteConvert.ToInt32(ByteConvert.getSubByteArry(this.rawData, GREv1Fields.SeqorAckPostion,
                        GREv1Fields.SeqorAck));
                }
                else
                {
                    throw new NotImplementedException("S标志位0，该确认不可实现！");
                }
            }
        }
        public int AcknowledgmentNumber
        {
            get
            {
                // When a sequence number is present, the acknowledgment follows it at 12;
                // otherwise it sits at 8. A of 0 throws.
                if (A == 1)
                {
                    if(S==1)
                    {
                        return ByteConvert.ToInt32(ByteConvert.getSubByteArry(this.rawData, GREv1Fields.SeqorAckPostion
                          + GREv1Fields.SeqorAck,
                          GREv1Fields.SeqorAck));
                    }
                    else
                    {
                        return ByteConvert.ToInt32(ByteConvert.getSubByteArry(this.rawData, GREv1Fields.SeqorAckPostion,
                          GREv1Fields.SeqorAck));
                    }
                }
                else
                {
                    throw new NotImplementedException("A标志位0，该确认不可实现！");
                }
            }
        }
        public int HeadLength
        {
            get
            {
                // Header length is 8 base bytes plus 4 for each of S and A: S 0 and A 0 give 8, S
                // 1 and A 1 give 16. Reading A throws unless Version is GREv1, so this does too.
                if (this.A == 0)
                {
                    return 8 + 4 * this.S;
                }
                else
                {
                    return 12 + 4 * this.S;
                }
            }
        }
        public byte[] PayloadData
        {
            get
            {
                // Skip returns an empty array when the header length exceeds the data.
                return this.rawData.Skip(this.HeadLength).ToArray();
            }
        }
    }
}
