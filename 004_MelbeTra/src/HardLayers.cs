namespace MelbeTra {
    /// <summary>
    /// Hardware type (htype) of a DHCP/BOOTP message.
    /// </summary>
    public enum HardLayers : byte {
        Ethernet = 1,
        IEEE802 = 6,
        ARCNET = 7,
        FrameRelay = 15,
        FibreChannel = 18,
        InfiniBand = 32,
    }
}
