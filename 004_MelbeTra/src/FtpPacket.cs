/*
 * Adds nothing to ApplicationCommandPacket; the base CreatHeadList splits the data into lines.
 */
namespace MelbeTra
{
    public class FtpPacket : ApplicationCommandPacket
    {
        public FtpPacket(byte[] rawData) : base(rawData) { }
    }
}
