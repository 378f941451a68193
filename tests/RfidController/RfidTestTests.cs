/*
 * Drives RfidTest against reader A: connecting, running counted read and write test passes, bad
 * input, clearing while a test runs, and stopping during the last pass. CmWorkMode reads A's
 * work-mode register through a separate connection, to show that the test put A in bus mode first.
 * Every result row must show all passes counted and a 100.000% rate.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RfidController;
using RfidLib;
using Xunit;

namespace Tests.RfidController
{
    public class RfidTestTests
    {
        static ushort CmWorkMode()
        {
            RfidReader reader = StandIn.Connect(StandIn.IpA);
            byte[] val = null;
            // One register is read from unit 0xFF at 0xF400, and its two bytes are joined
            // big-endian.
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, reader.ModbusReadMultiRegisters(0xFF, 0xF400, 1, ref val));
            reader.RfidDisconnect();
            return (ushort)(val[0] << 8 | val[1]);
        }

        [Fact]
        public void RunsTheReadWriteTestAndCountsEachFunction()
        {
            using (RfidTest form = new RfidTest())
            {
                form.Show();
                Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = StandIn.IpA;
                Ui.Get<Button>(form, "b_Connect").PerformClick();
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Connection established, version:" + StandIn.Env("STANDIN_A_VERSION") + "..."), Ui.Status(form));

                Ui.Get<CheckBox>(form, "cb_write_mem").Checked = true;
                Ui.Get<CheckBox>(form, "cb_read_mem").Checked = true;
                // The settings are 5 passes 10 ms apart, with a write and then a read of 4 units
                // from address 0.
                Ui.Get<TextBox>(form, "tb_test_cnt").Text = "5";
                Ui.Get<TextBox>(form, "tb_test_interval").Text = "10";
                Ui.Get<TextBox>(form, "tb_startAddr").Text = "0";
                Ui.Get<TextBox>(form, "tb_number").Text = "4";
                Button start = Ui.Get<Button>(form, "b_test");
                start.PerformClick();
                Assert.Equal("Stop", start.Text);
                // The button reads Stop while passes run and returns to Start on its own when the
                // count is done, waited for up to 20000 ms.
                Assert.True(Ui.Until(() => start.Text == "Start", 20000));
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Test has stopped..."));

                // A (version 40.xx, in P4_VER) is put into the bus work mode before the test.
                Assert.Equal((ushort)CMWorkMode.CM_WORK_MODE_BUS, CmWorkMode());

                DataGridView grid = Ui.Get<DataGridView>(form, "dgv_test_result");
                Assert.Equal(new[] { "ReadUid", "WriteMem,0,4", "ReadMem,0,4" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Cells 2 to 4 are all 5 after five passes, and cell 5 is the success rate
                    // formatted with three decimals.
                    Assert.Equal(new object[] { 5, 5, 5, "100.000%" }, new[] { row.Cells[2].Value, row.Cells[3].Value, row.Cells[4].Value, row.Cells[5].Value });
                }
                Assert.Equal(StandIn.Env("STANDIN_A_UID"), grid[1, 0].Value);
                // The write row and the read row show the same 8 bytes, 2 for each of the 4 units.
                Assert.Equal("04 04 04 04 04 04 04 04", grid[1, 1].Value);
                Assert.Equal("04 04 04 04 04 04 04 04", grid[1, 2].Value);

                Ui.Get<TextBox>(form, "tb_test_cnt").Text = "five";
                start.PerformClick();
                // A non-numeric pass count is refused before the test starts, so the button stays
                // at Start.
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Input Error!"));
                Assert.Equal("Start", start.Text);

                Ui.Get<TextBox>(form, "tb_test_cnt").Text = "1000";
                start.PerformClick();
                // With 1000 passes the test is still running, so clearing is refused and the grid
                // keeps its 3 rows.
                Ui.Get<ToolStripMenuItem>(form, "clearToolStripMenuItem").PerformClick();
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Clear is blocked, when testing"));
                Assert.Equal(3, grid.Rows.Count);
                start.PerformClick();
                Assert.Equal("Start", start.Text);
                Ui.Get<ToolStripMenuItem>(form, "clearToolStripMenuItem").PerformClick();
                Assert.Equal(0, grid.Rows.Count);
                form.Close();
            }
        }

        // Bad input in the connect and start clicks: the status tells it, the click throws nothing.
        [Fact]
        public void BadDeviceIdOrPortReportsAnInputError()
        {
            using (RfidTest form = new RfidTest())
            {
                form.Show();
                Button connect = Ui.Get<Button>(form, "b_Connect");
                Action<Button, string> click = (b, status) =>
                {
                    b.PerformClick();
                    Assert.True(Ui.Until(() => Ui.Status(form) == "Status: " + status), Ui.Status(form));
                };
                Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = StandIn.IpA;
                Ui.Get<ComboBox>(form, "cb_BaudPort").Text = "port";
                click(connect, "Input Error!");
                Ui.Get<ComboBox>(form, "cb_BaudPort").Text = "502";
                click(connect, "Connection established, version:" + StandIn.Env("STANDIN_A_VERSION") + "...");
                Ui.Get<TextBox>(form, "tb_deviceID").Text = "";
                click(Ui.Get<Button>(form, "b_test"), "Input Error!");
                click(connect, "Disconnected...");
                // The device ID box is still empty, so reconnecting now reports Input Error as
                // well and the button stays at Connect.
                click(connect, "Input Error!");
                Assert.Equal("Connect", connect.Text);
                form.Close();
            }
        }

        // A stop clicked while the last counted pass runs is not undone when that pass ends.
        [Fact]
        public void AStopDuringTheLastPassStaysStopped()
        {
            using (RfidTest form = new RfidTest())
            {
                form.Show();
                Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = StandIn.IpA;
                Ui.Get<Button>(form, "b_Connect").PerformClick();
                Assert.True(Ui.Until(() => Ui.Get<Button>(form, "b_Connect").Text == "Disconnect"));
                Ui.Get<TextBox>(form, "tb_test_cnt").Text = "1";
                Ui.Get<TextBox>(form, "tb_test_interval").Text = "1000";
                Button start = Ui.Get<Button>(form, "b_test");
                start.PerformClick();
                // One row appearing shows that the single 1000 ms pass has begun, and the next
                // click stops it during that pass.
                Assert.True(Ui.Until(() => Ui.Get<DataGridView>(form, "dgv_test_result").Rows.Count == 1));
                start.PerformClick();
                // Until returns false because the button never goes back to Stop within 2000 ms.
                Assert.False(Ui.Until(() => start.Text == "Stop", 2000));
                Assert.Equal("Status: Test has stopped...", Ui.Status(form));
                form.Close();
            }
        }
    }
}
