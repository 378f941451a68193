/*
 * Drives IpSet for reader B, found by its MAC, and checks the address B itself reports afterward
 * through a fresh connection. An accepted address is applied and reported back. An out-of-range
 * octet is refused with MODBUS_ERR_DATA and leaves the address as it was. Reset is counted through
 * B's printed output. The finally block and the last assertion put B back at its usual address for
 * later tests.
 */
using System.Net;
using System.Windows.Forms;
using RfidController;
using RfidLib;
using Xunit;

namespace Tests.RfidController
{
    public class IpSetTests
    {
        static string ReportedIp()
        {
            RfidReader reader = StandIn.Connect(StandIn.IpB);
            DeviceInfo info = null;
            // DeviceInfo is filled through the ref argument, and the error code is checked before
            // IPAddr is read.
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, reader.RfidGetDeviceInfo(ref info));
            reader.RfidDisconnect();
            return info.IPAddr;
        }

        [Fact]
        public void SetsTheAddressOfTheReaderWithThatMacAndResetsIt()
        {
            // As FrmRfidSearch opens it for B's row, with the adapter's local endpoint.
            using (IpSet form = new IpSet(new IPEndPoint(IPAddress.Parse("10.77.0.1"), 5030), StandIn.IpB,
                StandIn.Env("STANDIN_B_MASK"), StandIn.Env("STANDIN_B_GATEWAY"), StandIn.Env("STANDIN_B_MAC")))
            {
                form.Show();
                TextBox ip = Ui.Get<TextBox>(form, "tb_Ip_Cfg");
                ToolStripStatusLabel status = Ui.Get<ToolStripStatusLabel>(form, "tssl_Stat");
                Button set = Ui.Get<Button>(form, "b_DeviceInfo_Set");
                try
                {
                    ip.Text = "10.77.0.33";
                    set.PerformClick();
                    Assert.True(Ui.Until(() => status.Text == "Status: Set OK!"), status.Text);
                    Assert.Equal("10.77.0.33", ReportedIp());

                    // 300 is not a valid octet, and the reader keeps 10.77.0.33.
                    ip.Text = "10.77.0.300";
                    set.PerformClick();
                    Assert.True(Ui.Until(() => status.Text == "Status: Set ERR:MODBUS_ERR_DATA"), status.Text);
                    Assert.Equal("10.77.0.33", ReportedIp());

                    // The reset count is taken before the click, so exactly one more "reset" is
                    // expected afterward.
                    int resets = StandIn.Printed("B", "reset");
                    Ui.Get<Button>(form, "b_Reset").PerformClick();
                    Assert.Equal(resets + 1, StandIn.Printed("B", "reset"));
                }
                finally
                {
                    ip.Text = StandIn.IpB;
                    set.PerformClick();
                }
                Assert.Equal(StandIn.IpB, ReportedIp());
            }
        }
    }
}
