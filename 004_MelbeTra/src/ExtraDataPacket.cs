/*
 * An empty class with only a parameterless constructor; it holds no packet data.
 */
namespace MelbeTra
{
    public class ExtraDataPacket
    {
        public ExtraDataPacket()
        {
        }
    }
}
