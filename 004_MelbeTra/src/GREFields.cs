/*
 * Sizes and offsets of the GRE base header: the flag and recursion byte at 0, the flags and
 * version byte at 1, and the 2-byte protocol type at 2. Each offset is the previous offset plus
 * its size.
 */
namespace MelbeTra
{
    public struct GREFields
    {
        public static readonly int CRKSsRecur;
        public static readonly int FlagsVersion;
        public static readonly int Protocol;
        public static readonly int CRKSsRecurtPostion;
        public static readonly int FlagsVersionPostion;
        public static readonly int ProtocolPostion;
        static GREFields()
        {
            CRKSsRecur = 0x01;
            FlagsVersion = 0x01;
            Protocol = 0x02;
            CRKSsRecurtPostion = 0x00;
            FlagsVersionPostion = CRKSsRecur + CRKSsRecurtPostion;
            ProtocolPostion = FlagsVersion + FlagsVersionPostion;
        }
    }
}
