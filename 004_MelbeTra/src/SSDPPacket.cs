/*
 * Adds nothing to ApplicationCommandPacket; lines come from the base CreatHeadList.
 */
namespace MelbeTra
{
    public class SSDPPacket:ApplicationCommandPacket
    {
        public SSDPPacket(byte[] rawData):base(rawData){
        }
    }
}
