/*
 * Adds nothing to ApplicationCommandPacket; the base CreatHeadList splits the data into lines.
 */
namespace MelbeTra
{
    public class SmtpPacket : ApplicationCommandPacket
    {
        public SmtpPacket(byte[] rawData) : base(rawData) { }
    }
}
