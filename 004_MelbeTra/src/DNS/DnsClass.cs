/*
 * Maps DNS class codes 1 to 4 onto ushort, the field's width.
 */
namespace MelbeTra.DNS {
    public enum DnsClass : ushort {
        AN = 1,
        CSNET = 2,
        CS = 3,
        HS = 4,
    }
}
