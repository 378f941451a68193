namespace MelbeTra {
    /// <summary>
    /// DHCP option codes as carried in the first byte of each option.
    /// </summary>
    public enum DhcpOptionType : byte {
        SubnetMask = 1,
        Router = 3,
        DomainNameServer = 6,
        HostName = 12,
        DomainName = 15,
        BroadcastAddress = 28,
        RequestedIPAddress = 50,
        IPAddressLeaseTime = 51,
        DhcpMessageType = 53,
        ServerIdentifier = 54,
        ParameterRequestList = 55,
        RenewalTime = 58,
        RebindingTime = 59,
        VendorClassIdentifier = 60,
        ClientIdentifier = 61,
    }
}
