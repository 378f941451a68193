/*
 * Adds nothing to ApplicationCommandPacket; the base CreatHeadList splits the data into lines.
 */
namespace MelbeTra
{
    public class Pop3Packet : ApplicationCommandPacket
    {
        public Pop3Packet(byte[] rawData) : base(rawData){ }
    }
}
