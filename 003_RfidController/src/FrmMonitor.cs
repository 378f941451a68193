/*
 * A Windows Forms monitor that connects to an RFID reader over Modbus TCP or Modbus RTU, polls it
 * on a timer and logs each tag visit as a row in a grid that can be exported to CSV. The connect
 * button picks the protocol from the radio buttons, opens the link through the shared RfidReader
 * and unlocks the monitor group. Ticking the diagnostic box first checks that the reader is in
 * active work mode, and only then starts the timer. Each tick reads the status, fetches tag
 * details when a tag is present or data is cached, and hands both to ShowReadResult, which opens,
 * extends or closes the last grid row. Modbus command or frame errors during polling trigger a
 * reconnect with the current address fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Net.Sockets;

using RfidLib;

namespace RfidController
{
    public class FrmMonitor : FrmFormet
    {
        /// <summary>
        /// Single reader link shared by the connect, poll and work-mode calls; its protocol is set
        /// before each RfidConnect.
        /// </summary>
        RfidReader Rfid = new RfidReader();
        /// <summary>
        /// Supplies the DeviceId passed to every reader request; this form creates it with default
        /// values and never assigns it.
        /// </summary>
        DeviceInfo _DeviceInfo = new DeviceInfo();
        /// <summary>
        /// Changed only by the connect button and the reconnect path; it decides which branch
        /// b_Connect_Click takes and which controls are enabled.
        /// </summary>
        bool IsConnected = false;
        bool IsSerialCommu = false;            // 串口通信标志
        /// <summary>
        /// Resource lookup for the localized status prefix and button captions, created at the end
        /// of the constructor.
        /// </summary>
        System.Resources.ResourceManager rm = null;

        RfidStat StatLstTag = new RfidStat();
        TagInfo InfoLstTag = new TagInfo();

        #region 构造函数，串口扫描，状态显示
        // 构造函数
        public FrmMonitor()
        {
            InitializeComponent();

            SerialScan();

            rm = new System.Resources.ResourceManager(this.GetType());
        }

        private void SetStatus(string stat)
        {
            // BeginInvoke posts the update to the UI thread and returns at once, so callers never
            // wait on the label; it needs the form's window handle to exist.
            this.BeginInvoke(new EventHandler(delegate
            {
                // The status text is the localized label prefix followed by the given message.
                tssl_Stat.Text = rm.GetString("tssl_Stat.Text") + stat;
            }));
        }
        #endregion

        #region 串口扫描，通信类型变换
        void SerialScan()
        {
            // The list is rebuilt from scratch so ports that have vanished are dropped, and the
            // Contains check skips any name reported twice.
            cb_ConnAddr.Items.Clear();

            string[] portNameArray = SerialPort.GetPortNames();
            foreach (string n in portNameArray)
            {
                if (!cb_ConnAddr.Items.Contains(n))
                {
                    cb_ConnAddr.Items.Add(n);
                }
            }
        }

        private void pb_UpdateCom_Click(object sender, EventArgs e)
        {
            this.SerialScan();
        }

        private void cb_ConnAddr_TextChanged(object sender, EventArgs e)
        {
            // An address containing COM is tested first, so it is treated as serial even if it
            // also contains a dot; text matching neither test leaves the label, port field and
            // protocol as they were.
            if (cb_ConnAddr.Text.ToUpper().Contains("COM"))
            {
                l_BaudPort.Text = rm.GetString("BaudrateText");
                if (cb_BaudPort.Items.Count > 0) cb_BaudPort.SelectedIndex = 0;
                rb_modbusrtu.Checked = true;
            }
            else if (cb_ConnAddr.Text.ToUpper().Contains("."))
            {
                l_BaudPort.Text = rm.GetString("l_BaudPort.Text");
                // 502 is the standard Modbus TCP port, filled in as a default the user can edit.
                cb_BaudPort.Text = "502";
                rb_modbustcp.Checked = true;
            }
        }
        #endregion

        #region 连接按钮的响应函数
        private void b_Connect_Click(object sender, EventArgs e)
        {
            if (IsConnected)
            {
                IsConnected = false;

                Rfid.RfidDisconnect();

                SetStatus("Disconnected...");

                // Unchecking raises cb_DiagEnable_CheckedChanged, which stops the poll timer so it
                // does not keep polling a closed link.
                cb_DiagEnable.Checked = false;
            }
            else
            {
                // The protocol is set before RfidConnect, which then opens the link using the
                // address and number given.
                Rfid.SetCommuProtocol(rb_modbustcp.Checked ? ModbusProtocolEnum.MODBUS_PROTOCOL_TCP : ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);

                // The second field is a baud rate for serial and a TCP port otherwise. One that is
                // not a whole number fails the connect.
                if (int.TryParse(cb_BaudPort.Text.Trim(), out int baudPort) && Rfid.RfidConnect(cb_ConnAddr.Text.Trim(), baudPort))
                {
                    // Uses the same COM test as the address handler, taken from the address text
                    // at connect time.
                    IsSerialCommu = cb_ConnAddr.Text.ToUpper().Contains("COM");
                    IsConnected = true;

                    SetStatus("Connection established...");
                }
                else
                {
                    SetStatus("Connection establishment failed...");
                }
            }

            // Runs after both branches so the inputs and monitor group always match the final
            // IsConnected, including after a failed attempt.
            SetConnectionConditions(IsConnected);

            b_Connect.Text = IsConnected ? rm.GetString("DisconnectText") : rm.GetString("b_Connect.Text");
        }

        /// <summary>
        /// Address fields are locked while connected, so the reconnect in t_Monitor_Tick reads the
        /// same values the link was opened with; the monitor group is usable only while connected.
        /// </summary>
        private void SetConnectionConditions(bool IsConnected)
        {
            cb_ConnAddr.Enabled = !IsConnected;
            cb_BaudPort.Enabled = !IsConnected;

            gb_Monitor.Enabled = IsConnected;
        }
        #endregion

        #region 周期扫描响应函数
        private void t_Monitor_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the Modbus exchange and restarted at the end, so a slow
            // reply cannot let ticks pile up and the next interval counts from the end of this
            // poll.
            t_Monitor.Enabled = false;

            RfidStat Stat = new RfidStat();
            ModbusErrEnum ret = Rfid.RfidGetStat(_DeviceInfo.DeviceId, ref Stat);

            if (ret == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                TagInfo Info = new TagInfo();

                if (Stat.TagPresent || Stat.DataCached)                         // 存在标签或者缓存的数据
                {
                    // On failure the UID is blanked and TagPresent cleared, so ShowReadResult
                    // closes the open row unless DataCached is still set.
                    if (Rfid.RfidGetTagInfo(_DeviceInfo.DeviceId, ref Info) != ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        Info.UidStr = "";
                        Stat.TagPresent = false;                                // 已离开读写区
                    }
                }

                ShowReadResult(Stat, Info);
            }
            else if (ret == ModbusErrEnum.MODBUS_ERR_CMD || ret == ModbusErrEnum.MODBUS_ERR_FRAME)	// modbus错误,感觉是断线了
            {
                Rfid.SetCommuProtocol(rb_modbustcp.Checked ? ModbusProtocolEnum.MODBUS_PROTOCOL_TCP : ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);

                // IsConnected is already true here, so a failed reconnect changes nothing but the
                // status text and the next tick tries again.
                if (Rfid.RfidConnect(cb_ConnAddr.Text.Trim(), int.Parse(cb_BaudPort.Text.Trim())))
                {
                    IsSerialCommu = cb_ConnAddr.Text.ToUpper().Contains("COM");
                    IsConnected = true;

                    SetStatus("Re-Connect ok...");
                }
                else
                {
                    SetStatus("Re-Connect ok failed...");
                }
            }

            // Reached after every result, so any other error code just lets polling continue; the
            // interval is re-read each tick, so edits to the interval box take effect on the next
            // poll.
            t_Monitor.Interval = (int)nud_RfidDiagInterval.Value;
            t_Monitor.Enabled = true;
        }

        /// <summary>
        /// Grid columns are 0 address, 1 UID, 2 read address, 3 read count, 4 cached hex, 5 RSSI, 6
        /// time the row was opened and 7 time it was closed; Rows.Add fills only the first seven,
        /// so a null column 7 marks the last row as still open.
        /// </summary>
        private void ShowReadResult(RfidStat Stat, TagInfo Info)
        {
            if (Stat != null && Info != null && (Stat.TagPresent || Stat.DataCached))
            {
                // With no rows or a closed last row, every read starts a new row.
                if (dgv_Monitor.Rows.Count == 0 || dgv_Monitor[7, dgv_Monitor.Rows.Count - 1].Value != null)
                {
                    // The timestamp is the default date-time text, a dot and three-digit
                    // milliseconds, for example 45 ms gives .045, with a leading apostrophe kept
                    // in the cell text.
                    dgv_Monitor.Rows.Add(cb_ConnAddr.Text,
                                         Info.UidStr,
                                         Stat.ReadAddr,
                                         Stat.ReadCnt,
                                         Stat.CachedDataHex,
                                         Stat.RssiLevel,
                                         "'" + string.Format("{0}.{0:fff}", DateTime.Now) );
                }
                else
                {
                    // A new row is started when the open row and this read disagree on whether a
                    // UID or cached data exists at all, for example the row has no cached hex but
                    // this read brings some.
                    if (dgv_Monitor[1, dgv_Monitor.Rows.Count - 1].Value == null && Info.UidStr != null ||
                        dgv_Monitor[4, dgv_Monitor.Rows.Count - 1].Value == null && Stat.CachedDataHex != null ||
                        dgv_Monitor[1, dgv_Monitor.Rows.Count - 1].Value != null && Info.UidStr == null ||
                        dgv_Monitor[4, dgv_Monitor.Rows.Count - 1].Value != null && Stat.CachedDataHex == null)
                    {
                        dgv_Monitor.Rows.Add(cb_ConnAddr.Text,
                                             Info.UidStr,
                                             Stat.ReadAddr,
                                             Stat.ReadCnt,
                                             Stat.CachedDataHex,
                                             Stat.RssiLevel,
                                             "'" + string.Format("{0}.{0:fff}", DateTime.Now));
                    }
                    else if ((dgv_Monitor[1, dgv_Monitor.Rows.Count - 1].Value != null && Info.UidStr != null && dgv_Monitor[1, dgv_Monitor.Rows.Count - 1].Value.ToString() != Info.UidStr) ||
                        (dgv_Monitor[4, dgv_Monitor.Rows.Count - 1].Value != null && Stat.CachedDataHex != null && dgv_Monitor[4, dgv_Monitor.Rows.Count - 1].Value.ToString() != Stat.CachedDataHex &&
                        Stat.DataCached)) 
                    {
                        // Both sides have values but the UID differs, or the cached hex differs
                        // while DataCached is set; this counts as a different read and gets its
                        // own row.
                        dgv_Monitor.Rows.Add(cb_ConnAddr.Text,
                                             Info.UidStr,
                                             Stat.ReadAddr,
                                             Stat.ReadCnt,
                                             Stat.CachedDataHex,
                                             Stat.RssiLevel,
                                             "'" + string.Format("{0}.{0:fff}", DateTime.Now));
                    }
                    else
                    {
                        // Same tag and same data: the open row is kept and its RSSI only rises, so
                        // a stored 3 and a read of 5 gives 5, while a read of 2 leaves 3.
                        if ((int)dgv_Monitor[5, dgv_Monitor.Rows.Count - 1].Value < Stat.RssiLevel)
                        {
                            dgv_Monitor[5, dgv_Monitor.Rows.Count - 1].Value = Stat.RssiLevel;
                        }
                    }
                }

                // Scrolls so the last row stays visible after every logged read.
                dgv_Monitor.FirstDisplayedScrollingRowIndex = dgv_Monitor.RowCount - 1;
            }
            else
            {
                // With no tag and no cached data, the open row gets its closing time once; later
                // empty polls find column 7 filled and do nothing.
                if (dgv_Monitor.Rows.Count > 0 && dgv_Monitor[7, dgv_Monitor.Rows.Count - 1].Value == null)
                {
                    dgv_Monitor[7, dgv_Monitor.Rows.Count - 1].Value = "'" + string.Format("{0}.{0:fff}", DateTime.Now);
                }
            }
        }
        #endregion

        #region 调试使能响应
        private void cb_DiagEnable_CheckedChanged(object sender, EventArgs e)
        {
            // 如果是使能调试，那么需要获取一下当前模式，并提示模式
            if (cb_DiagEnable.Checked)
            {
                WorkModeCfg buf = new WorkModeCfg();
                ModbusErrEnum ret = Rfid.RfidGetWorkMode(_DeviceInfo.DeviceId, ref buf);

                if (ret == ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    this.rb_ActiveMode.Checked = buf.Mode == WorkModeEnum.RFID_WORKMODE_ACTIVE;

                    // Returning here, or on a failed mode read, skips starting the timer, so the
                    // box stays checked while nothing polls.
                    if (buf.Mode != WorkModeEnum.RFID_WORKMODE_ACTIVE)
                    {
                        SetStatus("Please Change workmode to ACTIVE...");
                        return;
                    }

                    tb_CacheTime.Text = buf.CacheTime.ToString();

                }
                else
                {
                    SetStatus("Get WorkMode Error...");
                    return;
                }
            }

            // Reached on uncheck or after a successful active-mode check, so unchecking always
            // stops polling.
            t_Monitor.Enabled = cb_DiagEnable.Checked;
        }
        #endregion

        #region 监控结果工具栏
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dgv_Monitor.Rows.Clear();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Export is refused while polling so the grid does not change during the save.
            if (t_Monitor.Enabled)
            {
                SetStatus("Stop Monitoring First...");
                return;
            }

            if (dgv_Monitor.Rows.Count > 0)
            {
                saveFileDialog1.Filter = "CSV文件(.csv)|*.csv*";
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.DefaultExt = ".csv";

                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Tools.SaveCSV(dgv_Monitor, saveFileDialog1.FileName);
                }
            }
            else
            {
                SetStatus("Data Empty...");
            }
        }
        #endregion

        #region 由设计器自动生成的函数，非人为修改
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout: it limits the interval box to 10 to 10000 in steps of 100,
        /// starting at 200, and selects Modbus TCP by default. It also makes the eight-column grid
        /// read-only with the clear/save context menu and wires every event handler in this form.
        /// The timer's initial 1000 ms applies only to the first tick, after which t_Monitor_Tick
        /// copies the interval box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMonitor));
            this.cms_clr = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.t_Monitor = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gb_Monitor = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.nud_RfidDiagInterval = new System.Windows.Forms.NumericUpDown();
            this.cb_DiagEnable = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rb_ActiveMode = new System.Windows.Forms.RadioButton();
            this.tb_CacheTime = new System.Windows.Forms.TextBox();
            this.label_CacheTime = new System.Windows.Forms.Label();
            this.dgv_Monitor = new System.Windows.Forms.DataGridView();
            this.c_Func = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Data = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gb_connection = new System.Windows.Forms.GroupBox();
            this.tlp_ConnectionCondition = new System.Windows.Forms.TableLayoutPanel();
            this.l_ConnAddr = new System.Windows.Forms.Label();
            this.cb_ConnAddr = new System.Windows.Forms.ComboBox();
            this.b_Connect = new System.Windows.Forms.Button();
            this.pb_UpdateCom = new System.Windows.Forms.PictureBox();
            this.l_BaudPort = new System.Windows.Forms.Label();
            this.cb_BaudPort = new System.Windows.Forms.ComboBox();
            this.rb_modbustcp = new System.Windows.Forms.RadioButton();
            this.rb_modbusrtu = new System.Windows.Forms.RadioButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssl_Stat = new System.Windows.Forms.ToolStripStatusLabel();
            this.cms_clr.SuspendLayout();
            this.gb_Monitor.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RfidDiagInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Monitor)).BeginInit();
            this.gb_connection.SuspendLayout();
            this.tlp_ConnectionCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cms_clr
            // 
            this.cms_clr.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cms_clr.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.cms_clr.Name = "cms_clr";
            resources.ApplyResources(this.cms_clr, "cms_clr");
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // t_Monitor
            // 
            this.t_Monitor.Interval = 1000;
            this.t_Monitor.Tick += new System.EventHandler(this.t_Monitor_Tick);
            // 
            // gb_Monitor
            // 
            this.gb_Monitor.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gb_Monitor, "gb_Monitor");
            this.gb_Monitor.Name = "gb_Monitor";
            this.gb_Monitor.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.nud_RfidDiagInterval, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cb_DiagEnable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.rb_ActiveMode, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.tb_CacheTime, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_CacheTime, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgv_Monitor, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // nud_RfidDiagInterval
            // 
            resources.ApplyResources(this.nud_RfidDiagInterval, "nud_RfidDiagInterval");
            this.nud_RfidDiagInterval.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nud_RfidDiagInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nud_RfidDiagInterval.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nud_RfidDiagInterval.Name = "nud_RfidDiagInterval";
            this.nud_RfidDiagInterval.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // cb_DiagEnable
            // 
            resources.ApplyResources(this.cb_DiagEnable, "cb_DiagEnable");
            this.cb_DiagEnable.Name = "cb_DiagEnable";
            this.cb_DiagEnable.UseVisualStyleBackColor = true;
            this.cb_DiagEnable.CheckedChanged += new System.EventHandler(this.cb_DiagEnable_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rb_ActiveMode
            // 
            resources.ApplyResources(this.rb_ActiveMode, "rb_ActiveMode");
            this.rb_ActiveMode.Name = "rb_ActiveMode";
            this.rb_ActiveMode.TabStop = true;
            this.rb_ActiveMode.UseVisualStyleBackColor = true;
            // 
            // tb_CacheTime
            // 
            resources.ApplyResources(this.tb_CacheTime, "tb_CacheTime");
            this.tb_CacheTime.Name = "tb_CacheTime";
            // 
            // label_CacheTime
            // 
            resources.ApplyResources(this.label_CacheTime, "label_CacheTime");
            this.label_CacheTime.Name = "label_CacheTime";
            // 
            // dgv_Monitor
            // 
            this.dgv_Monitor.AllowUserToAddRows = false;
            this.dgv_Monitor.AllowUserToDeleteRows = false;
            this.dgv_Monitor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Monitor.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.c_Func,
            this.c_Data,
            this.Column5,
            this.Column6,
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.tableLayoutPanel1.SetColumnSpan(this.dgv_Monitor, 8);
            this.dgv_Monitor.ContextMenuStrip = this.cms_clr;
            resources.ApplyResources(this.dgv_Monitor, "dgv_Monitor");
            this.dgv_Monitor.Name = "dgv_Monitor";
            this.dgv_Monitor.ReadOnly = true;
            this.dgv_Monitor.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dgv_Monitor.RowTemplate.Height = 23;
            // 
            // c_Func
            // 
            resources.ApplyResources(this.c_Func, "c_Func");
            this.c_Func.Name = "c_Func";
            this.c_Func.ReadOnly = true;
            // 
            // c_Data
            // 
            resources.ApplyResources(this.c_Data, "c_Data");
            this.c_Data.Name = "c_Data";
            this.c_Data.ReadOnly = true;
            // 
            // Column5
            // 
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // gb_connection
            // 
            this.gb_connection.Controls.Add(this.tlp_ConnectionCondition);
            resources.ApplyResources(this.gb_connection, "gb_connection");
            this.gb_connection.Name = "gb_connection";
            this.gb_connection.TabStop = false;
            // 
            // tlp_ConnectionCondition
            // 
            resources.ApplyResources(this.tlp_ConnectionCondition, "tlp_ConnectionCondition");
            this.tlp_ConnectionCondition.Controls.Add(this.l_ConnAddr, 0, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_ConnAddr, 1, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.b_Connect, 7, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.pb_UpdateCom, 2, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.l_BaudPort, 3, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_BaudPort, 4, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbustcp, 5, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbusrtu, 6, 0);
            this.tlp_ConnectionCondition.Name = "tlp_ConnectionCondition";
            // 
            // l_ConnAddr
            // 
            resources.ApplyResources(this.l_ConnAddr, "l_ConnAddr");
            this.l_ConnAddr.Name = "l_ConnAddr";
            // 
            // cb_ConnAddr
            // 
            resources.ApplyResources(this.cb_ConnAddr, "cb_ConnAddr");
            this.cb_ConnAddr.FormattingEnabled = true;
            this.cb_ConnAddr.Name = "cb_ConnAddr";
            this.cb_ConnAddr.TextChanged += new System.EventHandler(this.cb_ConnAddr_TextChanged);
            // 
            // b_Connect
            // 
            resources.ApplyResources(this.b_Connect, "b_Connect");
            this.b_Connect.BackColor = System.Drawing.SystemColors.Control;
            this.b_Connect.Name = "b_Connect";
            this.b_Connect.UseVisualStyleBackColor = false;
            this.b_Connect.Click += new System.EventHandler(this.b_Connect_Click);
            // 
            // pb_UpdateCom
            // 
            resources.ApplyResources(this.pb_UpdateCom, "pb_UpdateCom");
            this.pb_UpdateCom.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pb_UpdateCom.Name = "pb_UpdateCom";
            this.pb_UpdateCom.TabStop = false;
            this.pb_UpdateCom.Click += new System.EventHandler(this.pb_UpdateCom_Click);
            // 
            // l_BaudPort
            // 
            resources.ApplyResources(this.l_BaudPort, "l_BaudPort");
            this.l_BaudPort.Name = "l_BaudPort";
            // 
            // cb_BaudPort
            // 
            resources.ApplyResources(this.cb_BaudPort, "cb_BaudPort");
            this.cb_BaudPort.FormattingEnabled = true;
            this.cb_BaudPort.Items.AddRange(new object[] {
            resources.GetString("cb_BaudPort.Items")});
            this.cb_BaudPort.Name = "cb_BaudPort";
            // 
            // rb_modbustcp
            // 
            resources.ApplyResources(this.rb_modbustcp, "rb_modbustcp");
            this.rb_modbustcp.Checked = true;
            this.rb_modbustcp.Name = "rb_modbustcp";
            this.rb_modbustcp.TabStop = true;
            this.rb_modbustcp.UseVisualStyleBackColor = true;
            // 
            // rb_modbusrtu
            // 
            resources.ApplyResources(this.rb_modbusrtu, "rb_modbusrtu");
            this.rb_modbusrtu.Name = "rb_modbusrtu";
            this.rb_modbusrtu.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssl_Stat});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tssl_Stat
            // 
            this.tssl_Stat.Name = "tssl_Stat";
            resources.ApplyResources(this.tssl_Stat, "tssl_Stat");
            // 
            // FrmMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gb_Monitor);
            this.Controls.Add(this.gb_connection);
            this.Name = "FrmMonitor";
            this.cms_clr.ResumeLayout(false);
            this.gb_Monitor.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_RfidDiagInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Monitor)).EndInit();
            this.gb_connection.ResumeLayout(false);
            this.tlp_ConnectionCondition.ResumeLayout(false);
            this.tlp_ConnectionCondition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.GroupBox gb_connection;
        private System.Windows.Forms.TableLayoutPanel tlp_ConnectionCondition;
        private System.Windows.Forms.Label l_ConnAddr;
        private System.Windows.Forms.ComboBox cb_ConnAddr;
        private System.Windows.Forms.Button b_Connect;
        private System.Windows.Forms.PictureBox pb_UpdateCom;
        private System.Windows.Forms.Label l_BaudPort;
        private System.Windows.Forms.ComboBox cb_BaudPort;
        private System.Windows.Forms.RadioButton rb_modbustcp;
        private System.Windows.Forms.RadioButton rb_modbusrtu;
        private System.Windows.Forms.GroupBox gb_Monitor;
        /// <summary>
        /// ShowReadResult addresses these columns by index, so reordering them in the designer
        /// changes what it compares and stamps.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Monitor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cb_DiagEnable;
        private System.Windows.Forms.NumericUpDown nud_RfidDiagInterval;
        private System.Windows.Forms.Timer t_Monitor;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Func;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Data;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.ContextMenuStrip cms_clr;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Stat;
        private System.Windows.Forms.RadioButton rb_ActiveMode;
        private System.Windows.Forms.Label label_CacheTime;
        private System.Windows.Forms.TextBox tb_CacheTime;
        private System.Windows.Forms.Label label1;

        #endregion

        /// <summary>
        /// Holds the context menu and timer created in InitializeComponent; Dispose releases them
        /// through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
