using System.Net.NetworkInformation;
using Common;
using Xunit;

namespace Tests.Common
{
    public class NetToolTests
    {
        [Fact]
        public void PingOfLoopbackEchoesTheRequestedPayload()
        {
            // 32 bytes, as Windows' ping sends; Mono's raw-socket Ping (as root) returns at most 72.
            PingReply reply = NetTool.Ping("127.0.0.1", 32, 2000);
            Assert.Equal(IPStatus.Success, reply.Status);
            Assert.Equal(32, reply.Buffer.Length);
        }
    }
}
