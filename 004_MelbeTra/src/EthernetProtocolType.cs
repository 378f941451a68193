namespace MelbeTra {
    /// <summary>
    /// Protocol type field of the GRE header (an EtherType).
    /// </summary>
    public enum EthernetProtocolType : ushort {
        IPv4 = 0x0800,
        TransparentEthernetBridging = 0x6558,
        IPv6 = 0x86DD,
        PPP = 0x880B,
        MPLS = 0x8847,
    }
}
