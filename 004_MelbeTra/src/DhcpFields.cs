/*
 * Sets the sizes of the fixed BOOTP/DHCP header fields. Derives each field's offset as the
 * previous offset plus the previous size, ending where the options area begins. DhcpPackets reads
 * every field at these offsets.
 */
namespace MelbeTra
{
    public struct DhcpFields
    {
        /// <summary>
        /// Field sizes in bytes; the Postion fields below are byte offsets into the packet.
        /// </summary>
        public static readonly int OP;
        public static readonly int HType;
        public static readonly int HLen;
        public static readonly int Hops;
        public static readonly int XID;
        public static readonly int secs;
        public static readonly int flags;
        public static readonly int CIPAdd;
        public static readonly int YIPAdd;
        public static readonly int SIPAdd;
        public static readonly int GIPAdd;
        public static readonly int CHAdd;
        public static readonly int Sname;
        public static readonly int file;
        public static readonly int OPPostion;
        public static readonly int HTypePostion;
        public static readonly int HLenPostion;
        public static readonly int HopsPostion;
        public static readonly int XIDPostion;
        public static readonly int secsPostion;
        public static readonly int flagsPostion;
        public static readonly int CIPAddPostion;
        public static readonly int YIPAddPostion;
        public static readonly int SIPAddPostion;
        public static readonly int GIPAddPostion;
        public static readonly int CHAddPostion;
        public static readonly int SnamePostion;
        public static readonly int filePostion;
        public static readonly int optionPostion;

        /// <summary>
        /// Order matters here: static readonly ints start at 0, so an offset computed before its
        /// size is assigned would silently shift. The resulting offsets are OP 0, HType 1, HLen 2,
        /// Hops 3, XID 4, secs 8, flags 10, addresses 12, 16, 20 and 24, CHAdd 28, Sname 44, file
        /// 108 and options 236.
        /// </summary>
        static DhcpFields()
        {
            OP = 1;
            HType = 1;
            HLen = 1;
            Hops = 1;
            XID = 4;
            secs = 2;
            flags = 2;
            CIPAdd = 4;
            YIPAdd = 4;
            SIPAdd = 4;
            GIPAdd = 4;
            CHAdd = 16;
            Sname = 64;
            file = 128;
            OPPostion = 0;
            HTypePostion = OPPostion + OP;
            HLenPostion = HTypePostion + HType;
            HopsPostion = HLenPostion + HLen;
            XIDPostion = HopsPostion + Hops;
            secsPostion = XIDPostion + XID;
            flagsPostion = secsPostion + secs;
            CIPAddPostion = flagsPostion + flags;
            YIPAddPostion = CIPAddPostion + CIPAdd;
            SIPAddPostion = YIPAddPostion + YIPAdd;
            GIPAddPostion = SIPAddPostion + SIPAdd;
            CHAddPostion = GIPAddPostion + GIPAdd;
            SnamePostion = CHAddPostion + CHAdd;
            filePostion = SnamePostion + Sname;
            // DhcpPackets expects a 4-byte magic cookie here, so the option list itself starts at
            // 240.
            optionPostion = filePostion + file;
        }
    }
}
