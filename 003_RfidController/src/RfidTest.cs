/*
 * A Windows Forms test bench for an RFID reader reached over Modbus TCP or RTU. The user connects
 * through b_Connect_Click, then b_test_Click starts a background thread running RfidTestFunc,
 * which loops over UID reads, memory writes and memory reads. The form fields IsTestStarted,
 * _DeviceInfo and the three RfidTestResult objects are shared between the UI thread and that
 * worker. The worker only touches the grid and status bar through BeginInvoke in UpdateTestResult
 * and SetStatus. Stopping is cooperative: clearing IsTestStarted ends the loop at its next check.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RfidLib;

namespace RfidController
{
    public partial class RfidTest : FrmFormet
    {

        RfidReader Rfid = new RfidReader();


        /// <summary>
        /// Filled by RfidGetDeviceInfo on connect and on each test start. Its DeviceId is also what
        /// the worker addresses, and it keeps its last values when a later read fails.
        /// </summary>
        DeviceInfo _DeviceInfo = new DeviceInfo();

        bool IsConnected = false;
        bool IsSerialCommu = false;

        bool IsTestStarted = false;
        Thread RfidTestThread = null;

        /// <summary>
        /// These counters live as long as the form and are not reset when a test starts, so
        /// repeated runs keep adding to them until the grid's Clear menu item calls ResultInit.
        /// </summary>
        RfidTestResult ReadUidResult = new RfidTestResult();
        RfidTestResult ReadMemResult = new RfidTestResult();
        RfidTestResult WriteMemResult = new RfidTestResult();

        System.Resources.ResourceManager rm;

        /// <summary>
        /// Set on connect from the first character of the device version; it picks inventory versus
        /// tag-info calls for the UID test.
        /// </summary>
        bool IsUhfReader = false;

        public RfidTest()
        {
            InitializeComponent();

            // Fills the port list before the resource manager exists; SerialScan does not use rm,
            // so this order is harmless.
            SerialScan();
            rm = new System.Resources.ResourceManager(GetType());

        }

        /// <summary>
        /// Rebuilds the address drop-down from the system's serial port names, skipping any name
        /// already added. A typed IP address is not kept in the item list.
        /// </summary>
        private void SerialScan()
        {
            cb_ConnAddr.Items.Clear();

            string[] PortList = SerialPort.GetPortNames();
            foreach (var port in PortList)
            {
                if (cb_ConnAddr.Items.Contains(port) == false)
                {
                    cb_ConnAddr.Items.Add(port);
                }
            }
        }

        private void b_Connect_Click(object sender, EventArgs e)
        {
            // Disconnect path: only the flag and the link are dropped; the shared
            // SetConnectionConditions call below then disables the test group.
            if (IsConnected)
            {
                IsConnected = false;
                Rfid.RfidDisconnect();
                SetStatus("Disconnected...");
            }
            else
            {
                Rfid.SetCommuProtocol(rb_modbustcp.Checked ? ModbusProtocolEnum.MODBUS_PROTOCOL_TCP : ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);
                byte deviceId;
                int baudPort;
                // Both the device id and the baud/port box must parse; the id must fit a byte
                // (0..255).
                if (!byte.TryParse(tb_deviceID.Text, out deviceId) || !int.TryParse(cb_BaudPort.Text.Trim(), out baudPort))
                {
                    SetStatus("Input Error!");
                    return;
                }
                
                bool result = false;
                // Ids 0 and 255 go through RfidConnect and are then treated as 0, and any other id
                // goes through CreateModbusMaster. For example, an entry of 255 queries device
                // info with id 0, and the id box is then overwritten with the id the device
                // reports.
                if (deviceId == 0 || deviceId == 255)
                {
                    deviceId = 0;
                    result = Rfid.RfidConnect(cb_ConnAddr.Text.Trim(), baudPort);
                }
                else
                    result = Rfid.CreateModbusMaster(cb_ConnAddr.Text.Trim(), baudPort);

                if (result)
                {
                    // The link counts as established even if this info read fails. The version in
                    // the status text is then whatever _DeviceInfo already held.
                    if (Rfid.RfidGetDeviceInfo(deviceId, ref _DeviceInfo) == ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        IsUhfReader = _DeviceInfo.Version.Substring(0, 1) == "8";
                        tb_deviceID.Text = _DeviceInfo.DeviceId.ToString();

                        if (_DeviceInfo.Version.Substring(0, 1) == "2")
                        {
                            // Only readers whose version starts with "2" get this static timeout
                            // of 10000. Other readers keep the library's current setting, since
                            // RfidReader.SetTimeout is static and is never reset here.
                            RfidReader.SetTimeout(10000);
                        }
                        
                    }

                    IsSerialCommu = cb_ConnAddr.Text.ToUpper().Contains("COM");
                    IsConnected = true;
                    SetStatus(string.Format("Connection established, version:{0}...", _DeviceInfo.Version));
                }
                else
                {
                    SetStatus("Connection establishment failed...");
                }
            }

            SetConnectionConditions(IsConnected);
            b_Connect.Text = IsConnected ? rm.GetString("DisconnectText") : rm.GetString("b_Connect.Text");
        }

        /// <summary>
        /// The parameter shadows the field of the same name. Address and baud are locked while
        /// connected, and the test group is usable only then.
        /// </summary>
        private void SetConnectionConditions(bool IsConnected)
        {
            cb_ConnAddr.Enabled = !IsConnected;
            cb_BaudPort.Enabled = !IsConnected;
            gb_RfidOper.Enabled = IsConnected;
        }

        private void pb_UpdateCom_Click(object sender, EventArgs e)
        {
            SerialScan();
        }

        /// <summary>
        /// Safe to call from the worker thread, because the text is posted to the UI thread with
        /// BeginInvoke. The shown text is the resource prefix followed by stat.
        /// </summary>
        private void SetStatus(string stat)
        {
            BeginInvoke(new EventHandler((object e, EventArgs an)=>
                {
                    tssl_Stat.Text = rm.GetString("tssl_Stat.Text") + stat;
                })
            );
        }

        private void b_test_Click(object sender, EventArgs e)
        {
            // Stopping only clears the flag; the worker finishes its current pass, including any
            // sleeps, before the while check ends it.
            if (IsTestStarted)
            {
                IsTestStarted = false;
            }
            else
            {
                byte deviceId;
                if (!byte.TryParse(tb_deviceID.Text, out deviceId))
                {
                    SetStatus("Input Error!");
                    return;
                }
                // Device info is read again before every start, so the id in the box must answer,
                // and _DeviceInfo.Version decides the product type below.
                if (Rfid.RfidGetDeviceInfo(deviceId,ref _DeviceInfo) != ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    SetStatus("Communication failed...");
                    return;
                }

                ProdAssist.ProdType type = ProdAssist.GetProdType(_DeviceInfo.Version);
                switch (type)
                {
                    case ProdAssist.ProdType.CM_P2:
                    case ProdAssist.ProdType.CM_P4:
                        {

                            // For the CM_P2 and CM_P4 product types the work mode is set to idle
                            // first and then to bus; other types are left as they are.
                            Rfid.CMWorkModeSet(CMWorkMode.CM_WORK_MODE_IDLE);
                            Rfid.CMWorkModeSet(CMWorkMode.CM_WORK_MODE_BUS);
                            break;
                        }
                    case ProdAssist.ProdType.RFID_HF:
                    default:
                        break;
                }

                RfidTestPara TestPara = new RfidTestPara();
                try
                {
                    // Any parse failure here, for example an empty interval box or a number above
                    // 65535 in the address box, aborts the start with no thread created.
                    TestPara.TestCount = int.Parse(tb_test_cnt.Text.Trim());
                    TestPara.TestInterval = int.Parse(tb_test_interval.Text.Trim());
                    TestPara.ReadUid = cb_read_uid.Checked;
                    TestPara.ReadMem = cb_read_mem.Checked;
                    TestPara.WriteMem = cb_write_mem.Checked;
                    TestPara.DataCheck = cb_datacheck.Checked;
                    TestPara.Address = ushort.Parse(tb_startAddr.Text.Trim());
                    TestPara.Number = ushort.Parse(tb_number.Text.Trim());
                }
                catch
                {
                    SetStatus("Input Error!");
                    return;
                }

                // A thread from an earlier run may still be finishing its last pass after a stop.
                // It is aborted so two workers never share the result objects.
                if (RfidTestThread != null && RfidTestThread.IsAlive)
                {
                    RfidTestThread.Abort();
                }

                IsTestStarted = true;
                RfidTestThread = new Thread(new ParameterizedThreadStart(RfidTestFunc));
                RfidTestThread.IsBackground = true;
                RfidTestThread.Start(TestPara);
            }

            if (IsTestStarted)
            {
                b_test.Text = rm.GetString("TestStopText");
                SetStatus("Test has started...");
            }
            else
            {
                b_test.Text = rm.GetString("b_test.Text");
                SetStatus("Test has stopped...");
            }
        }

        /// <summary>
        /// Finds the grid row whose first column equals result.TestFunc and overwrites it, or adds
        /// a new row if none matches. The columns run in the designer's order: function, data,
        /// tests, successes, matches, rate and average time. The rate is matched/tests when
        /// CheckData is set, else successes/tests. For example, 3 matches in 4 tests shows
        /// "75.000%", and a total time of 250 over 4 tests shows "62.50". TestCnt is always
        /// incremented before this call, so the divisor is at least 1.
        /// </summary>
        private void UpdateTestResult(RfidTestResult result, bool CheckData)
        {
            BeginInvoke(new EventHandler((object e, EventArgs an) =>
            {
                for (int i = 0; i < dgv_test_result.Rows.Count; i++)
                {
                    if (result.TestFunc == (string)dgv_test_result[0, i].Value)
                    {
                        dgv_test_result[1, i].Value = result.Data;
                        dgv_test_result[2, i].Value = result.TestCnt;
                        dgv_test_result[3, i].Value = result.SuccCnt;
                        dgv_test_result[4, i].Value = result.MatchedCnt;
                        if (CheckData)
                        {
                            dgv_test_result[5, i].Value = ((float)result.MatchedCnt / (float)result.TestCnt).ToString("0.000%");
                        }
                        else
                        {
                            dgv_test_result[5, i].Value = ((float)result.SuccCnt / (float)result.TestCnt).ToString("0.000%");
                        }
                        dgv_test_result[6, i].Value = ((float)result.TotalTestTime / (float)result.TestCnt).ToString("F2");
                        return;
                    }
                }

                if (CheckData)
                {
                    dgv_test_result.Rows.Add(new object[] { 
                    result.TestFunc, 
                    result.Data, 
                    result.TestCnt, 
                    result.SuccCnt, 
                    result.MatchedCnt, 
                    ((float)result.MatchedCnt/(float)result.TestCnt).ToString("0.000%"),
                    ((float)result.TotalTestTime/(float)result.TestCnt).ToString("F2")});
                }
                else
                {
                    dgv_test_result.Rows.Add(new object[] { 
                    result.TestFunc, 
                    result.Data, 
                    result.TestCnt, 
                    result.SuccCnt, 
                    result.MatchedCnt, 
                    ((float)result.SuccCnt/(float)result.TestCnt).ToString("0.000%"),
                    ((float)result.TotalTestTime/(float)result.TestCnt).ToString("F2")});
                }
            })
            );
        }
        private void RfidTestFunc(object obj)
        {
            RfidTestPara Para = (RfidTestPara)obj;

            long TestTime = 0;

            // Two bytes per unit of Number, so a Number of 4 gives 8-byte buffers; the write and
            // read steps share the same length.
            byte[] ReadMemBuf = new byte[Para.Number << 1];
            byte[] WriteMemBuf = new byte[Para.Number << 1];

            bool ReadUidSucc = false;
            bool WriteMemSucc = false;
            try
            {
                // A device id that fails to parse is ignored, and the id from the last device-info
                // read is used instead.
                _DeviceInfo.DeviceId = byte.Parse(tb_deviceID.Text);
            }
            catch
            { }

            // These strings double as grid row keys. Because the address and count are in them, a
            // new range gets its own rows while the same range accumulates into existing ones.
            ReadUidResult.TestFunc = "ReadUid";
            ReadMemResult.TestFunc = string.Format("ReadMem,{0},{1}", Para.Address.ToString(), Para.Number.ToString());
            WriteMemResult.TestFunc = string.Format("WriteMem,{0},{1}", Para.Address.ToString(), Para.Number.ToString());

            // Each pass runs the enabled steps in a fixed order, UID, then write, then read, each
            // followed by the interval sleep. A read in the same pass is therefore checked against
            // the data just written.
            while (IsTestStarted)
            {
                if (Para.ReadUid)
                {
                    TestTime = Environment.TickCount;

                    if (IsUhfReader)
                    {
                        UhfEpc[] result = Rfid.UhfRfidInventory(_DeviceInfo.DeviceId);
                        if (result != null && result.Length > 0)
                        {
                            ReadUidResult.SuccCnt++;
                            if (Para.DataCheck)
                            {
                                // The first successful read in a run always counts as matched;
                                // after that, a read matches only if it equals the previous
                                // successful UID. For example, the UIDs A, A, B give 2 matches in
                                // 3 successes.
                                if (ReadUidSucc == false || ReadUidResult.Data.Equals(result[0].EpcStr))
                                {
                                    ReadUidResult.MatchedCnt++;
                                }
                            }

                            ReadUidResult.Data = result[0].EpcStr;
                            ReadUidSucc = true;
                        }
                    }
                    else
                    {
                        TagInfo TInfo = new TagInfo();
                        ModbusErrEnum result = Rfid.RfidGetTagInfo(_DeviceInfo.DeviceId, ref TInfo);
                        if (result == ModbusErrEnum.MODBUS_ERR_NONE)
                        {
                            ReadUidResult.SuccCnt++;
                            if (Para.DataCheck)
                            {
                                if (ReadUidSucc == false || ReadUidResult.Data.Equals(TInfo.UidStr))
                                {
                                    ReadUidResult.MatchedCnt++;
                                }
                            }

                            ReadUidResult.Data = TInfo.UidStr;
                            ReadUidSucc = true;
                        }
                    }
                    ReadUidResult.TotalTestTime += Environment.TickCount - TestTime;
                    ReadUidResult.TestCnt++;
                    UpdateTestResult(ReadUidResult, Para.DataCheck);
                    Thread.Sleep(Para.TestInterval);
                }
 
                if (Para.WriteMem)
                {
                    TestTime = Environment.TickCount;

                    // Every byte is set to the current write count truncated to a byte, so each
                    // pass writes a different pattern. For example, a count of 300 fills the
                    // buffer with 44.
                    for (int i = 0; i < WriteMemBuf.Length; i++)
                    {
                        WriteMemBuf[i] = (byte)WriteMemResult.TestCnt;
                    }
                    ModbusErrEnum result = Rfid.RfidWriteUserData(_DeviceInfo.DeviceId, Para.Address, Para.Number, WriteMemBuf);
                    if (result == ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        WriteMemResult.SuccCnt++;
                        // Writes have no separate verification here, so matches simply mirror
                        // successes.
                        WriteMemResult.MatchedCnt = WriteMemResult.SuccCnt;
                        WriteMemResult.Data = Tool.ByteToHexString(WriteMemBuf, 0, WriteMemBuf.Length);
                        WriteMemSucc = true;
                    }
                    else
                        WriteMemSucc = false;
                    WriteMemResult.TotalTestTime += Environment.TickCount - TestTime;
                    WriteMemResult.TestCnt++;
                    UpdateTestResult(WriteMemResult, Para.DataCheck);
                    Thread.Sleep(Para.TestInterval);
                }

                if (Para.ReadMem)
                {
                    TestTime = Environment.TickCount;
                    ModbusErrEnum result = Rfid.RfidReadUserData(_DeviceInfo.DeviceId, Para.Address, Para.Number, ref ReadMemBuf);
                    if (result == ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        ReadMemResult.SuccCnt++;
                        ReadMemResult.Data = Tool.ByteToHexString(ReadMemBuf, 0, ReadMemBuf.Length);

                        if (Para.DataCheck)
                        {
                            // Until a write or read has succeeded, and after a failed write, there
                            // is no reference, so that read counts as matched.
                            if (WriteMemSucc == false || ReadMemBuf.SequenceEqual(WriteMemBuf))
                            {
                                ReadMemResult.MatchedCnt++;
                            }

                        }
                        // After a successful read the reference becomes what was just read. A
                        // later read with no write in between is then compared with the previous
                        // read, not with the last written pattern.
                        Array.Copy(ReadMemBuf, WriteMemBuf, ReadMemBuf.Length);
                        WriteMemSucc = true;
                    }
                    ReadMemResult.TotalTestTime += Environment.TickCount - TestTime;
                    ReadMemResult.TestCnt++;
                    UpdateTestResult(ReadMemResult, Para.DataCheck);
                    Thread.Sleep(Para.TestInterval);
                }

                // The count goes down once per pass, not per step. A count entered as 0 or
                // negative never reaches exactly 0 here, so such a test runs until the user stops
                // it.
                Para.TestCount--;
                if (Para.TestCount == 0)
                {
                    // Stopping goes through the button handler on the UI thread, which clears
                    // IsTestStarted and resets the button text; a test the user stopped already is
                    // left stopped. The loop ends here, so no pass runs beyond the count.
                    BeginInvoke(new EventHandler((object e, EventArgs an) =>
                        {
                            if (IsTestStarted) b_test_Click(this, null);

                        })
                    );
                    break;
                }
            }
        }

        /// <summary>
        /// The worker is aborted before the reader link is closed, so no pass keeps calling the
        /// reader after disconnect.
        /// </summary>
        private void RfidTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (RfidTestThread != null && RfidTestThread.IsAlive)
            {
                RfidTestThread.Abort();
            }
            Rfid.RfidDisconnect();
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing is refused while testing because the worker would immediately re-add rows
            // from the counters it is still updating.
            if (!IsTestStarted)
            {
                dgv_test_result.Rows.Clear();

                ReadUidResult.ResultInit();
                ReadMemResult.ResultInit();
                WriteMemResult.ResultInit();
            }
            else
            {
                SetStatus("Clear is blocked, when testing");
            }
        }

        /// <summary>
        /// Both memory boxes share one handler, so address and count stay enabled while either the
        /// write or the read test is ticked.
        /// </summary>
        private void cb_write_mem_CheckedChanged(object sender, EventArgs e)
        {
            cb_read_mem_CheckedChanged(this, null);
        }

        private void cb_read_mem_CheckedChanged(object sender, EventArgs e)
        {
            tb_startAddr.Enabled = cb_write_mem.Checked || cb_read_mem.Checked;
            tb_number.Enabled = tb_startAddr.Enabled;
        }

        /// <summary>
        /// A "COM" address switches to RTU with the first baud entry selected, while an address
        /// with a dot switches to TCP with the standard Modbus port 502. Any other text leaves the
        /// protocol and box unchanged.
        /// </summary>
        private void cb_ConnAddr_TextChanged(object sender, EventArgs e)
        {
            if (cb_ConnAddr.Text.ToUpper().Contains("COM"))
            {
                l_BaudPort.Text = rm.GetString("BaudrateText");
                if (cb_BaudPort.Items.Count > 0) cb_BaudPort.SelectedIndex = 0;
                rb_modbusrtu.Checked = true;
            }
            else if (cb_ConnAddr.Text.ToUpper().Contains("."))
            {
                l_BaudPort.Text = rm.GetString("l_BaudPort.Text");
                cb_BaudPort.Text = "502";
                rb_modbustcp.Checked = true;
            }
        }
    }
}
