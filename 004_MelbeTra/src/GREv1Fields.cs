/*
 * Offsets of the fields after the 4-byte GRE base header: payload length at 4, call ID at 6, and a
 * 4-byte sequence or acknowledgment number at 8. Each offset is the previous one plus its size.
 */
namespace MelbeTra
{
    struct GREv1Fields
    {
        public static readonly int PayloadLength;
        public static readonly int CallID;
        public static readonly int SeqorAck;
        public static readonly int PayloadLengthPostion;
        public static readonly int CallIDPostion;
        public static readonly int SeqorAckPostion;
        static GREv1Fields()
        {
            PayloadLength = 0x02;
            CallID = 0x02;
            SeqorAck = 0x04;
            PayloadLengthPostion = 0x04;
            CallIDPostion = PayloadLengthPostion + PayloadLength;
            SeqorAckPostion = CallIDPostion + CallID;
        }
    }
}
