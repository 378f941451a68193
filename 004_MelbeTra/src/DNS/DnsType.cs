namespace MelbeTra.DNS {
    /// <summary>
    /// DNS record types as carried in the 16-bit type field of a question or resource record.
    /// </summary>
    public enum DnsType : ushort {
        A = 1,
        NS = 2,
        CNAME = 5,
        SOA = 6,
        PTR = 12,
        MX = 15,
        TXT = 16,
        AAAA = 28,
        SRV = 33,
        ANY = 255,
    }
}
