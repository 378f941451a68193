using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    public class ToolTests
    {
        [Fact]
        public void Crc16OfReadRequest()
        {
            // 01 03 00 00 00 0A → CRC C5 CD (low byte first on the wire)
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A };
            Assert.Equal(0xCDC5, Tool.CalcCRC16(frame, 0, frame.Length));
        }
    }
}
