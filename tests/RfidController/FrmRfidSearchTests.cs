using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RfidController;
using RfidLib;
using Xunit;

namespace Tests.RfidController
{
    public class FrmRfidSearchTests
    {
        static void InReaderNet(string command)
        {
            Process.Start("ip", "netns exec rdev " + command).WaitForExit();
        }

        static DataGridViewRow Row(DataGridView grid, string mac)
        {
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[5].Value == mac);
        }

        [Fact]
        public void ScanListsEachReaderOnceAndADoubleClickOpensIpSet()
        {
            using (FrmRfidSearch form = new FrmRfidSearch())
            {
                form.Show();
                // As a user does, scan once the window's start-up has opened and closed the capture
                // devices (LoadThreadMethod): a close from there would end the scan's capture.
                Ui.Until(() => false, 1000);
                ComboBox adapters = Ui.Get<ComboBox>(form, "cb_NetworkList");
                Assert.StartsWith("vpc(", (string)adapters.SelectedItem);

                // While the capture runs, the reader side ARPs for the program's address (its
                // neighbour entry forgotten), as a reader does when it talks on the network.
                Task arp = Task.Run(() =>
                {
                    Thread.Sleep(500);
                    InReaderNet("ip neigh flush all");
                    InReaderNet("bash -c \"echo > /dev/udp/10.77.0.1/9\"");
                });
                Ui.Get<Button>(form, "b_Scan").PerformClick();
                arp.Wait();
                Label status = Ui.Get<Label>(form, "l_status");
                Assert.True(Ui.Until(() => status.Text == "Scan finished,2 device found."), status.Text);
                List<DeviceInfo> captured = Ui.Get<List<DeviceInfo>>(form, "DeviceInfoLstCap");
                Assert.Contains(captured, d => d.MAC == StandIn.Env("STANDIN_A_MAC") && d.IPAddr == StandIn.IpA);

                DataGridView grid = Ui.Get<DataGridView>(form, "dgv_DeviceLst");
                Assert.Equal(2, grid.Rows.Count);
                foreach (string r in new[] { "A", "B" })
                {
                    DataGridViewRow row = Row(grid, StandIn.Env("STANDIN_" + r + "_MAC"));
                    Assert.Equal(new object[] { StandIn.Env("STANDIN_" + r + "_VERSION"), StandIn.Env("STANDIN_" + r + "_IP"), StandIn.Env("STANDIN_" + r + "_MASK"), StandIn.Env("STANDIN_" + r + "_GATEWAY") },
                        new[] { row.Cells[1].Value, row.Cells[2].Value, row.Cells[3].Value, row.Cells[4].Value });
                }

                int b = Row(grid, StandIn.Env("STANDIN_B_MAC")).Index;
                Ui.Call(form, "dgv_DeviceLst_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, b));
                IpSet dlg = Application.OpenForms.OfType<IpSet>().Single();
                Assert.Equal(new[] { StandIn.IpB, StandIn.Env("STANDIN_B_MASK"), StandIn.Env("STANDIN_B_GATEWAY"), StandIn.Env("STANDIN_B_MAC") },
                    new[] { "tb_Ip_Cfg", "tb_Mask_Cfg", "tb_Gateway_Cfg", "tb_MAC_Cfg" }.Select(n => Ui.Get<TextBox>(dlg, n).Text));
                Assert.Equal(IPAddress.Parse("10.77.0.1"), Ui.Get<IPEndPoint>(dlg, "LocalIP").Address);
                dlg.Close();
            }
        }

        // Each listed adapter's scan queries from that adapter's own address: tX has 10.78.0.1,
        // tY none (listed in either order after vpc, the test network's adapter).
        [Fact]
        public void ScanQueriesFromTheChosenAdaptersAddress()
        {
            try
            {
                foreach (string c in new[] { "link add tX type veth peer name tY", "addr add 10.78.0.1/24 dev tX", "link set tX up", "link set tY up" })
                    Process.Start("ip", c).WaitForExit();
                Thread.Sleep(500);
                using (FrmRfidSearch form = new FrmRfidSearch())
                {
                    form.Show();
                    ComboBox adapters = Ui.Get<ComboBox>(form, "cb_NetworkList");
                    foreach (var want in new[] { new { name = "tX(", ip = IPAddress.Parse("10.78.0.1") }, new { name = "tY(", ip = IPAddress.Any } })
                    {
                        adapters.SelectedIndex = adapters.Items.Cast<string>().ToList().FindIndex(n => n.StartsWith(want.name));
                        Ui.Get<Button>(form, "b_Scan").PerformClick();
                        Assert.Equal(want.ip, Ui.Get<IPEndPoint>(form, "LocalIP")?.Address);
                    }
                }
            }
            finally
            {
                Process.Start("ip", "link del tX").WaitForExit();
                // The capture devices are listed once per process: a later scan must not meet tX.
                SharpPcap.CaptureDeviceList.Instance.Refresh();
            }
        }

        // With no adapter up but the loopback, the window still opens: the program keeps running.
        [Fact]
        public void OpensWithNoAdapterUp()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RfidController.exe");
            using (Process p = Process.Start(new ProcessStartInfo("unshare", "-n sh -c 'ip link set lo up; exec mono \"" + exe + "\" FrmRfidSearch'") { UseShellExecute = false, RedirectStandardError = true }))
            {
                bool exited = p.WaitForExit(6000);
                if (!exited) p.Kill();
                Assert.False(exited, exited ? p.StandardError.ReadToEnd() : "");
            }
        }
    }
}
