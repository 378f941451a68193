/*
 * Maps PPP protocol field numbers to names, with a ushort base so a cast from the two-byte field
 * gives the matching member.
 */
namespace MelbeTra {
    public enum PPPProType : ushort {
        Padding = 0x0001,
        RohcSmallCID = 0x0003,
        RohcLargeCID = 0x0005,
        IPv4 = 0x0021,
        OSINetworkLayer = 0x0023,
        XeroxNsIdp = 0x0025,
        DecCnetPhaseIV = 0x0027,
        Appletalk = 0x0029,
        IPX = 0x002b,
        CompressedDatagram = 0x00fd,
        IPv6 = 0x0057,
        CDP = 0x0207,
        /// <summary>
        /// Values from 0x8021 upward need all 16 bits, which is why the base type is ushort.
        /// </summary>
        LCP = 0xc021,
        NCP = 0x8021,
        PAP = 0xc023,
        LQR = 0xc025,
        CHAP = 0xc223,
        ExtraData = 0xc224,
    }
}
