/*
 * Drives FrmMonitor through its controls against reader A, reached by address or serial port, and
 * against failed connects. SetWorkMode changes A's mode through a separate connection, and the
 * form's monitor check reacts to that change. Monitoring needs A in active mode, so every test
 * that switches it puts A back into passive mode, because the reader is shared between tests. The
 * last test calls ShowReadResult directly to trace how rows open and close without any hardware
 * timing.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using RfidController;
using RfidLib;
using Xunit;

namespace Tests.RfidController
{
    public class FrmMonitorTests
    {
        const string Uid2 = "0102030405060708";

        // Sets A's work mode through a connection of its own, as another tool on the bus would.
        static void SetWorkMode(WorkModeEnum mode)
        {
            RfidReader reader = StandIn.Connect(StandIn.IpA);
            // ReadAddress 0x10 and ReadCount 2 are what the saved CSV later shows as "16" and "2".
            // CacheTime 300 appears in tb_CacheTime after monitoring starts.
            WorkModeCfg cfg = new WorkModeCfg { Mode = mode, CacheTime = 300, ReadAddress = 0x10, ReadCount = 2 };
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, reader.RfidSetWorkmode(0, cfg));
            // Four bytes are written at 0x10 for a count of 2, so each unit is two bytes. These
            // are the bytes the monitor grid shows as "CA FE 12 34".
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, reader.RfidWriteUserData(0, 0x10, 2, new byte[] { 0xCA, 0xFE, 0x12, 0x34 }));
            reader.RfidDisconnect();
        }

        static void Connect(Form form, string addr)
        {
            Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = addr;
            Ui.Get<Button>(form, "b_Connect").PerformClick();
            // The status text is passed as the failure message, so a wrong state shows what the
            // form reported.
            Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Connection established..."), Ui.Status(form));
            Assert.Equal("Disconnect", Ui.Get<Button>(form, "b_Connect").Text);
        }

        [Fact]
        public void MonitorsTagsArrivingAndLeavingOverModbusTcp()
        {
            string csv = Path.Combine(Path.GetTempPath(), "monitor-" + Guid.NewGuid().ToString("N") + ".csv");
            SetWorkMode(WorkModeEnum.RFID_WORKMODE_PASSIVE);
            try
            {
                using (FrmMonitor form = new FrmMonitor())
                {
                    form.Show();
                    Connect(form, StandIn.IpA);
                    CheckBox monitor = Ui.Get<CheckBox>(form, "cb_DiagEnable");
                    Timer poll = Ui.Get<Timer>(form, "t_Monitor");
                    DataGridView grid = Ui.Get<DataGridView>(form, "dgv_Monitor");

                    monitor.Checked = true;
                    // In passive mode, checking the box only reports that active mode is needed,
                    // and the poll timer stays off.
                    Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Please Change workmode to ACTIVE..."));
                    Assert.False(poll.Enabled);

                    SetWorkMode(WorkModeEnum.RFID_WORKMODE_ACTIVE);
                    // After the mode changes, the box is unchecked and checked again because the
                    // mode check runs when the box becomes checked.
                    monitor.Checked = false;
                    monitor.Checked = true;
                    Assert.True(poll.Enabled);
                    Assert.Equal("300", Ui.Get<TextBox>(form, "tb_CacheTime").Text);

                    // A's own tag is in the field: a row opens with its UID and the cached read area.
                    Assert.True(Ui.Until(() => grid.Rows.Count == 1));
                    Assert.Equal(StandIn.IpA, grid[0, 0].Value);
                    Assert.Equal(StandIn.Env("STANDIN_A_UID"), grid[1, 0].Value);
                    Assert.Equal("CA FE 12 34", grid[4, 0].Value);
                    Assert.NotNull(grid[6, 0].Value);

                    StandIn.TagA(Uid2);
                    Assert.True(Ui.Until(() => grid.Rows.Count == 2));
                    Assert.Equal(Uid2, grid[1, 1].Value);
                    // Columns follow the CSV header: 0 address, 1 UID, 4 data, 5 RSSI, 6 enter
                    // time, 7 leave time. A row still in the field has no leave time.
                    Assert.Null(grid[7, 1].Value);

                    // Removing the second tag closes its row with a leave time, and no new row is
                    // added.
                    StandIn.TagA(null);
                    Assert.True(Ui.Until(() => grid[7, 1].Value != null));
                    Assert.Equal(2, grid.Rows.Count);

                    Ui.Get<ToolStripMenuItem>(form, "saveToolStripMenuItem").PerformClick();
                    // Saving is refused while monitoring runs, so monitoring is stopped before the
                    // save dialog is answered.
                    Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Stop Monitoring First..."));

                    monitor.Checked = false;
                    Assert.False(poll.Enabled);
                    Ui.AnswerFileDialog(Ui.Get<SaveFileDialog>(form, "saveFileDialog1"), csv);
                    Ui.Get<ToolStripMenuItem>(form, "saveToolStripMenuItem").PerformClick();
                    string[] lines = File.ReadAllLines(csv);
                    Assert.Equal(3, lines.Length);
                    Assert.Equal("Address,UID,Read addr,Read count,Data (hex),RSSI,Enter time,Leave time", lines[0]);
                    // The file has a header and two rows, with each value quoted. Row two is the
                    // second tag's row, with the read area 0x10 shown as decimal 16 and a leading
                    // apostrophe before the enter time.
                    Assert.StartsWith("\"" + StandIn.IpA + "\",\"" + Uid2 + "\",\"16\",\"2\",\"CA FE 12 34\",\"0\",\"'", lines[2]);

                    Ui.Get<ToolStripMenuItem>(form, "clearToolStripMenuItem").PerformClick();
                    Assert.Equal(0, grid.Rows.Count);

                    // The refresh picture lists the serial ports again.
                    ComboBox addr = Ui.Get<ComboBox>(form, "cb_ConnAddr");
                    addr.Items.Add("stale");
                    // The previous list, including "stale", is replaced by the current serial port
                    // names with duplicates removed.
                    Ui.Call(form, "pb_UpdateCom_Click", form, EventArgs.Empty);
                    Assert.Equal(SerialPort.GetPortNames().Distinct(), addr.Items.Cast<string>());

                    monitor.Checked = true;
                    Assert.True(poll.Enabled);
                    // Disconnecting while monitoring also turns off the poll timer and returns the
                    // button to Connect.
                    Ui.Get<Button>(form, "b_Connect").PerformClick();
                    Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Disconnected..."));
                    Assert.False(poll.Enabled);
                    Assert.Equal("Connect", Ui.Get<Button>(form, "b_Connect").Text);
                }
            }
            finally
            {
                // This runs even after a failure, so later tests find A with its own tag and in
                // passive mode again.
                StandIn.TagA(StandIn.Env("STANDIN_A_UID"));
                SetWorkMode(WorkModeEnum.RFID_WORKMODE_PASSIVE);
                File.Delete(csv);
            }
        }

        [Fact]
        public void ConnectsOverModbusRtuOnTheSerialLine()
        {
            SetWorkMode(WorkModeEnum.RFID_WORKMODE_PASSIVE);
            using (FrmMonitor form = new FrmMonitor())
            {
                form.Show();
                Connect(form, StandIn.Com);
                // Connecting to the serial port selects Modbus RTU and a baud rate of 115200
                // without those being set in the test.
                Assert.True(Ui.Get<RadioButton>(form, "rb_modbusrtu").Checked);
                Assert.Equal("115200", Ui.Get<ComboBox>(form, "cb_BaudPort").Text);
                Ui.Get<CheckBox>(form, "cb_DiagEnable").Checked = true;
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Please Change workmode to ACTIVE..."));
                Ui.Get<Button>(form, "b_Connect").PerformClick();
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Disconnected..."));
            }
        }

        [Fact]
        public void ConnectWithANonNumericPortReportsAFailedConnect()
        {
            using (FrmMonitor form = new FrmMonitor())
            {
                form.Show();
                Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = StandIn.IpA;
                // The port box holds a non-numeric value, and the connect is reported as failed
                // without throwing, leaving the button at Connect.
                Ui.Get<ComboBox>(form, "cb_BaudPort").Text = "port";
                Ui.Get<Button>(form, "b_Connect").PerformClick();
                Assert.True(Ui.Until(() => Ui.Status(form) == "Status: Connection establishment failed..."), Ui.Status(form));
                Assert.Equal("Connect", Ui.Get<Button>(form, "b_Connect").Text);
            }
        }

        // ShowReadResult's rule: a row stays open while the same tag and data are read, keeping the
        // strongest RSSI; another UID, or cached data appearing, opens a new row; a read with no tag
        // and no data closes the open row with the leave time.
        [Fact]
        public void RowOpensPerTagAndClosesWhenTheFieldIsEmpty()
        {
            using (FrmMonitor form = new FrmMonitor())
            {
                form.Show();
                DataGridView grid = Ui.Get<DataGridView>(form, "dgv_Monitor");
                Action<string, string, int> read = (uid, data, rssi) => Ui.Call(form, "ShowReadResult",
                    new RfidStat { TagPresent = uid != null, DataCached = data != null, CachedDataHex = data, RssiLevel = rssi },
                    new TagInfo { UidStr = uid });

                // Three reads of AA open one row and keep the highest RSSI, 3.
                read("AA", null, 1);
                read("AA", null, 3);
                read("AA", null, 2);
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(3, grid[5, 0].Value);

                // BB opens row 1, and BB with cached data "01 02" opens row 2, giving 3 rows with
                // row 2 still open.
                read("BB", null, 0);
                read("BB", "01 02", 0);
                Assert.Equal(3, grid.Rows.Count);
                Assert.Null(grid[7, 2].Value);

                // Only the open row, row 2, gets a leave time. Row 1 stays without one although
                // BB's data row followed it.
                read(null, null, 0);
                Assert.NotNull(grid[7, 2].Value);
                Assert.Null(grid[7, 1].Value);

                // The same tag and data as the closed row open a fourth row, because no row is
                // open now.
                read("BB", "01 02", 0);
                Assert.Equal(4, grid.Rows.Count);
            }
        }
    }
}
