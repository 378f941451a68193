/*
 * Adds nothing to GREPacket; a version 0 header is read through the base getters.
 */
namespace MelbeTra
{
    public class GREv0Packet : GREPacket
    {
        public GREv0Packet(byte[] data) : base(data) { }
    }
}
