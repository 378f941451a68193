/*
 * Runs a firmware upgrade over Modbus TCP or RTU from a form: the user connects to a device, picks
 * a target and a file, and a background thread sends the file in numbered packets. Connecting
 * reads the device version, and its leading characters decide which targets are offered and
 * whether the sized or the unsized transfer routine runs. The UI thread and the worker threads
 * share the reader, the device info and the IsUpgrading flag. Workers report through AddDebugInfo
 * and setProcessBar, which post their work back to the UI thread. The expected order is connect,
 * select a file, then start the upgrade; after a successful transfer the device is reset and
 * reconnected with the saved address and baud rate or port.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using RfidLib;
using System.IO;

namespace RfidController
{
    public partial class Upgrade : FrmFormet
    {
        /// <summary>
        /// Single connection used by the connect handler, the version checks and both upgrade
        /// threads.
        /// </summary>
        RfidReader reader = new RfidReader();
        /// <summary>
        /// Last device info read; refreshed on connect, by MacCheck and after a restart.
        /// </summary>
        DeviceInfo Deviceinfo = new DeviceInfo();
        /// <summary>
        /// Toggled only by b_Connect_Click, where it decides whether the button connects or
        /// disconnects.
        /// </summary>
        bool IsConnected = false;
        /// <summary>
        /// Set by the file dialog and empty until a file has been chosen, which b_upgrade_Click
        /// checks.
        /// </summary>
        String FileFullPath = "";

        /// <summary>
        /// Guards against starting a second upgrade thread; each worker clears it in its finally
        /// block, or when the file cannot be opened.
        /// </summary>
        bool IsUpgrading = false;

        /// <summary>
        /// Address and baud rate or TCP port from the last connect attempt, reused by the workers
        /// to reconnect after resetting the device.
        /// </summary>
        String address = "";
        int baudrate = RfidReader.DefaultBaud;
        /// <summary>
        /// Looks up localized strings for this form's type; created in the constructor after the
        /// controls exist.
        /// </summary>
        System.Resources.ResourceManager rm = null;

        /// <summary>
        /// Transfer style chosen at connect time from the device version.
        /// </summary>
        enum MCUTypeENUM : byte
        {
            MCU_TYPE_NORM = 0,
            MCU_TYPE_NROM_NETX = 1,
            MCU_TYPE_NETX = 2,
        }

        /// <summary>
        /// Stays at MCU_TYPE_NORM unless the connected version starts with "88".
        /// </summary>
        MCUTypeENUM MCUType = MCUTypeENUM.MCU_TYPE_NORM;

        public Upgrade()
        {
            InitializeComponent();
            // Fills the port list before the form is shown, so a COM port can be picked at once.
            SerialScan();
            rm = new System.Resources.ResourceManager(this.GetType());
        }

        private void SerialScan()
        {
            // Rebuilding from scratch drops ports that have gone since the last scan; the Contains
            // test keeps a name that the system lists twice from appearing twice.
            cb_ConnAddr.Items.Clear();
            string[] portList = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in portList)
            {
                if (cb_ConnAddr.Items.Contains(s) == false)
                {
                    cb_ConnAddr.Items.Add(s);
                }
            }
        }
        
        private void pb_UpdateCom_Click(object sender, EventArgs e)
        {
            // The picture box acts as a refresh button for the serial port list.
            SerialScan();
        }
     
        private void b_Connect_Click(object sender, EventArgs e)
        {
            if (IsConnected)
            {
                // Disabling the upgrade group blocks file selection and upgrade until a new
                // connection is made.
                IsConnected = false;
                reader.RfidDisconnect();
                AddDebugInfo("Disconnected...");
                gb_upgrade.Enabled = false;
            }
            else
            {
                // The radio buttons are normally set by cb_ConnAddr_TextChanged from the typed
                // address: a COM name picks RTU and a dotted address picks TCP.
                reader.SetCommuProtocol(rb_modbustcp.Checked ? ModbusProtocolEnum.MODBUS_PROTOCOL_TCP : ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);
                address = cb_ConnAddr.Text.Trim();
                // For Modbus TCP this field holds the port (502 by default), so baudrate carries
                // the port number too. An empty or non-numeric entry fails the connect.
                if (Int32.TryParse(cb_BaudPort.Text.Trim(), out baudrate) && reader.RfidConnect(address, baudrate))
                {
                    // The first two characters of the version pick the targets shown. "40" offers
                    // the gateway and four RF modules, "41" and "42" the gateway and two, and "88"
                    // the protocol and main MCU choices. Any other prefix hides the target panel,
                    // so the upgrade goes to the device itself.
                    reader.RfidGetDeviceInfo(ref Deviceinfo);
                    if (Deviceinfo.Version.Substring(0, 2) == "40")
                    {
                        tlp_update_item.Visible = true;
                        rb_RF1.Visible = rb_RF2.Visible = rb_gw.Visible = rb_RF3.Visible = rb_RF4.Visible = true;
                        rb_protocol.Visible = rb_main_mcu.Visible = false;
                        // Gateway families are put into gateway work mode right after connecting;
                        // the "88" branch and the fallback leave the mode untouched.
                        reader.CMWorkModeSet(CMWorkMode.CM_WORK_MODE_GW);
                        MCUType = MCUTypeENUM.MCU_TYPE_NORM;
                    }
                    else if (Deviceinfo.Version.Substring(0, 2) == "41" || Deviceinfo.Version.Substring(0, 2) == "42")
                    {
                        tlp_update_item.Visible = true;
                        rb_RF1.Visible = rb_RF2.Visible = rb_gw.Visible = true;
                        rb_RF3.Visible = rb_RF4.Visible = false;
                        rb_protocol.Visible = rb_main_mcu.Visible = false;
                        reader.CMWorkModeSet(CMWorkMode.CM_WORK_MODE_GW);
                        MCUType = MCUTypeENUM.MCU_TYPE_NORM;
                    }
                    else if (Deviceinfo.Version.Substring(0, 2) == "88")
                    {
                        tlp_update_item.Visible = true;
                        rb_RF3.Visible = rb_RF4.Visible = false;
                        rb_RF1.Visible = rb_RF2.Visible = false;
                        rb_gw.Visible = false;
                        rb_protocol.Visible = rb_main_mcu.Visible = true;
                        // Devices of this family are upgraded through UpgradeProcessUnsized,
                        // whatever target is picked.
                        MCUType = MCUTypeENUM.MCU_TYPE_NETX;
                    }
                    else
                    {
                        tlp_update_item.Visible = false;
                        MCUType = MCUTypeENUM.MCU_TYPE_NORM;
                    }

                    // Only a successful connect enables the upgrade group.
                    IsConnected = true;
                    gb_upgrade.Enabled = true;
                    AddDebugInfo(String.Format("Connection established, version:{0}", Deviceinfo.Version));                 
                }
                else
                {
                    AddDebugInfo("Connection establishment failed...", Color.Red);
                }
            }

            // The address and baud or port fields are locked while connected, so the saved values
            // stay those of the open link.
            SetConnectionConditions(IsConnected);
            // Button text comes from the resource manager, so it follows the form's localization.
            b_Connect.Text = IsConnected ? rm.GetString("DisconnectText") : rm.GetString("b_Connect.Text");
        }

        private void SetConnectionConditions(bool IsConnected)
        {
            cb_ConnAddr.Enabled = !IsConnected;
            cb_BaudPort.Enabled = !IsConnected;
        }

        private void AddDebugInfo(String Stat)
        {
            AddDebugInfo(Stat, Color.Black);
        }

        private void AddDebugInfo(String Stat, Color col)
        {
            AddDebugInfo(Stat, col, false);
        }

        /// <summary>
        /// With isThis true the text box is written directly, which only works on the UI thread;
        /// otherwise the write is posted with BeginInvoke so worker threads can log. Both paths
        /// clear the box once it holds more than 20,000 characters, then append one time-stamped
        /// line in the given color and scroll to it.
        /// </summary>
        private void AddDebugInfo(String Stat, Color col, bool isThis)
        {
            if(isThis)
            {
                if (rtb_DebugInfo.Text.Length > 20000)
                {
                    rtb_DebugInfo.Text = "";
                }
                string message = String.Format("{0}->{1}\r\n", DateTime.Now.ToString("MM/dd hh:mm:ss"), Stat);
                // Setting SelectionColor before AppendText colors just the appended line.
                rtb_DebugInfo.SelectionColor = col;
                rtb_DebugInfo.AppendText(message);
                rtb_DebugInfo.SelectionStart = rtb_DebugInfo.Text.Length;
                rtb_DebugInfo.ScrollToCaret();
                rtb_DebugInfo.Refresh();
            }
            else
            {
                // BeginInvoke returns at once, so a worker does not wait for the line to be drawn.
                this.BeginInvoke(new EventHandler(delegate {
                    if (rtb_DebugInfo.Text.Length > 20000)
                    {
                        rtb_DebugInfo.Text = "";
                    }
                    string message = String.Format("{0}->{1}\r\n", DateTime.Now.ToString("MM/dd hh:mm:ss"), Stat);
                    rtb_DebugInfo.SelectionColor = col;
                    rtb_DebugInfo.AppendText(message);
                    rtb_DebugInfo.SelectionStart = rtb_DebugInfo.Text.Length;
                    rtb_DebugInfo.ScrollToCaret();
                }));
            }
        }

        private void Upgrade_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the link when the form closes, whether or not a connection was made.
            reader.RfidDisconnect();
        }

        private void b_file_select_Click(object sender, EventArgs e)
        {
            // The file filter follows the transfer style: plain .bin images for MCU_TYPE_NORM,
            // FWUPDATE.zip for the protocol target, and for the "88" family's main MCU either
            // FWUPDATE.zip or .nai files.
            switch (MCUType)
            {
                case MCUTypeENUM.MCU_TYPE_NORM:
                    openFileDialog_bin.Filter = "Bin File(*.bin)|*.bin";
                    break;
                case MCUTypeENUM.MCU_TYPE_NROM_NETX:
                    if (rb_protocol.Checked)
                        openFileDialog_bin.Filter = "zip文件(FWUPDATE.zip)|FWUPDATE.zip";
                    else if (rb_main_mcu.Checked)
                        openFileDialog_bin.Filter = "Bin File(*.bin)|*.bin";
                    else
                    {
                        // Without a chosen target the dialog is not opened.
                        AddDebugInfo("Please select upgrade target first.", Color.Red);
                        return;
                    }
                    break;
                case MCUTypeENUM.MCU_TYPE_NETX:
                    if (rb_protocol.Checked)
                        openFileDialog_bin.Filter = "zip文件(FWUPDATE.zip)|FWUPDATE.zip";
                    else if (rb_main_mcu.Checked)
                        openFileDialog_bin.Filter = "zip文件(FWUPDATE.zip,*.nai)|FWUPDATE.zip;*.nai";
                    break;
            }

            openFileDialog_bin.ShowDialog();
            // The dialog's FileName starts as the placeholder set on it in InitializeComponent, so
            // a cancel before any choice leaves that value and is reported as a wrong file.
            if (openFileDialog_bin.FileName != "openFileDialog1")
            {
                textBoxFilename.Text = openFileDialog_bin.FileName;
                FileFullPath = openFileDialog_bin.FileName;
                b_upgrade.Enabled = true;
                // A read-only file is made writable because the workers open it with
                // FileMode.Open, which by default asks for read and write access.
                if ((File.GetAttributes(FileFullPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(FileFullPath, FileAttributes.Normal);
                }
            }
            else
            {
                AddDebugInfo("Wrong file, please re-select.", Color.Red);
            }
        }

        private void b_upgrade_Click(object sender, EventArgs e)
        {
            // Covers both the case where nothing has been selected yet and a file that was removed
            // or renamed after it was chosen.
            if (FileFullPath == "" || !File.Exists(FileFullPath))
            {
                AddDebugInfo("Please re-select the file.", Color.Red);
            }
            else
            {
                if (IsUpgrading)
                {
                    return;
                }
                // Runs on the UI thread before the worker starts, so its Modbus write finishes
                // before the first upgrade packet.
                MacCheck();
                // Blocks a second concurrent transfer. The worker clears it when it ends.
                IsUpgrading = true;
                Thread thread = null;

                switch (MCUType)
                {
                    case MCUTypeENUM.MCU_TYPE_NORM:
                        // Sized transfer, used for the gateway families and any device outside the
                        // "88" family.
                        thread = new Thread(UpgradeProcess);
                        break;
                    case MCUTypeENUM.MCU_TYPE_NROM_NETX:
                        if (rb_protocol.Checked)
                            thread = new Thread(UpgradeProcessUnsized);
                        else if (rb_main_mcu.Checked)
                            thread = new Thread(UpgradeProcess);
                        else
                        {
                            AddDebugInfo("Please select upgrade target first.", Color.Red);
                            return;
                        }
                        break;
                    case MCUTypeENUM.MCU_TYPE_NETX:
                        // The "88" family always uses the transfer that announces the file length
                        // and name first.
                        thread = new Thread(UpgradeProcessUnsized);
                        break;
                }

                // A background thread does not keep the process alive if the form closes during a
                // transfer.
                thread.IsBackground = true;
                // The path is passed as the thread's object argument; each worker casts it back to
                // a string.
                thread.Start(FileFullPath);
            }
        }

        /// <summary>
        /// When the device reports a MAC beginning "1A", builds an 18-byte payload of the 12 serial
        /// number bytes followed by the 6 MAC bytes, with payload byte 12 (the first MAC byte)
        /// replaced by 28. It writes this as 9 16-bit registers starting at register 0xff01. Any
        /// other MAC, or a failed info read, writes nothing.
        /// </summary>
        private void MacCheck()
        {
            ushort CfgPara = 0xff01;
            if (reader.RfidGetDeviceInfo(ref Deviceinfo) == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                if (Deviceinfo.MAC.Substring(0, 2) == "1A")
                {
                    byte[] MACbuff = new byte[18];
                    Array.Copy(Deviceinfo.SN_B, MACbuff, 12);
                    Array.Copy(Deviceinfo.MAC_B, 0, MACbuff, 12, 6);
                    MACbuff[12] = 28;
                    reader.ModbusWriteMultiRegisters(Deviceinfo.DeviceId, CfgPara, 9, MACbuff);
                }
            }
        }

        /// <summary>
        /// Posts the value that callers pass, a percentage from 0 to 100, to the UI thread so the
        /// workers can call it.
        /// </summary>
        private void setProcessBar(int schedule)
        {
            this.BeginInvoke(new EventHandler(delegate
            {
                progressBar_upgrade.Value = schedule;
                progressBar_upgrade.Refresh();
            }));
        }

        /// <summary>
        /// Maps the first character of the version to the maximum packet count of the device's
        /// image area. "4" gives the 64K limit, "8" and "0" the 54K limit, "1", "2" and "6" the 72K
        /// limit, "7" the 256K limit, and any other character keeps the 72K default.
        /// </summary>
        private UInt16 GetPkgCntMax(String version)
        {
            UInt16 pkgCntMax = UpgradePara.BUF_INDEX_MAX_72K;
            if(version.Substring(0, 1).Equals("4"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_64K;
            else if (version.Substring(0, 1).Equals("8"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_54K;
            else if (version.Substring(0, 1).Equals("0"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_54K;
            else if (version.Substring(0, 1).Equals("1") || version.Substring(0, 1).Equals("2"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_72K;
            else if (version.Substring(0, 1).Equals("6"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_72K;
            else if (version.Substring(0, 2).Equals("2F"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_72K;
            else if (version.Substring(0, 1).Equals("7"))
                pkgCntMax = UpgradePara.BUF_INDEX_MAX_256K;
            return pkgCntMax;
        }

        /// <summary>
        /// Opens the firmware file. One that cannot be opened (locked, not writable) is reported
        /// and ends the upgrade: null is returned and the upgrading flag is cleared.
        /// </summary>
        private FileStream OpenUpgradeFile(String FilePath)
        {
            try
            {
                return new FileStream(FilePath, FileMode.Open);
            }
            catch
            {
                AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                IsUpgrading = false;
                return null;
            }
        }

        /// <summary>
        /// Transfer for the "88" family. A header packet carries the file length and name, then the
        /// file is sent in chunks of UPDATE_PACKAGE_SIZE_NETX bytes with no fixed packet count, and
        /// the last chunk is flagged with BUF_INDEX_END. The device is then reset with
        /// Reset2Upgrade and reconnected.
        /// </summary>
        private void UpgradeProcessUnsized(Object obj)
        {
            String FilePath = (String)obj;
            FileStream fs = OpenUpgradeFile(FilePath);
            if (fs == null)
                return;
            FileInfo fileInfo = new FileInfo(FilePath);
            BinaryReader sr = new BinaryReader(fs);
            UpgradePara uppara = new UpgradePara();

            long fileLength = fileInfo.Length;
            long readLength = 0;
            int i = 0;
            int buflen = 0;
            bool loadfile = false;
            String FileName = Path.GetFileName(FilePath);

            try
            {
                AddDebugInfo("Upgrading...");
                DeviceInfo TmpDeviceInfo = new DeviceInfo();
                byte RFIDId = 0x00;
                // Maps the checked RF radio button to a sub-address from 0x10 to 0x40; with the
                // panel hidden, or no RF button checked, the id stays 0x00.
                if (tlp_update_item.Visible)
                {
                    if (rb_RF1.Checked)
                        RFIDId = 0x10;
                    else if (rb_RF2.Checked)
                        RFIDId = 0x20;
                    else if (rb_RF3.Checked)
                        RFIDId = 0x30;
                    else if (rb_RF4.Checked)
                        RFIDId = 0x40;
                    else
                        RFIDId = 0x00;
                }

                if (reader.RfidGetDeviceInfo(RFIDId, ref TmpDeviceInfo) == ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    // The sub-address is ORed into the device id, e.g. id 0x01 with RF2 gives
                    // 0x21; with 0x00 the id is unchanged.
                    TmpDeviceInfo.DeviceId |= RFIDId;
                }
                else
                {
                    AddDebugInfo("Upgrade failed: Check version failed.", Color.Red);
                    return;
                }

                int size = 0;
                // Header layout: bytes 0 to 3 hold the file length big-endian, bytes 4 and 5 the
                // name length, and the ASCII name follows from byte 6. The register count rounds
                // up to cover all bytes: for "FWUPDATE.zip", 12 characters, (7 + 12) >> 1 = 9
                // registers, or 18 bytes.
                uppara.BufIndex = UpgradePara.BUF_INDEX_START;
                uppara.Buffer[0] = (byte)((fileLength >> 24) & 0xff);
                uppara.Buffer[1] = (byte)((fileLength >> 16) & 0xff);
                uppara.Buffer[2] = (byte)((fileLength >> 8) & 0xff);
                uppara.Buffer[3] = (byte)((fileLength) & 0xff);
                uppara.Buffer[4] = (byte)((FileName.Length >> 8) & 0xff);
                uppara.Buffer[5] = (byte)((FileName.Length) & 0xff);
                byte[] FileNameAscii = Tool.StringToAscii(FileName);
                Array.Copy(FileNameAscii, 0, uppara.Buffer, 6, FileNameAscii.Length);
                size = ((7 + FileNameAscii.Length) >> 1);
                if (reader.Upgrade(TmpDeviceInfo.DeviceId, uppara, (ushort)size) != ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    AddDebugInfo("Upgrade failed: erase failed", Color.Red);
                    return;
                }

                while (!loadfile)
                {
                    // A read shorter than a full chunk is accepted only when it reaches the end of
                    // the file. When the length is an exact multiple of the chunk size, the last
                    // read returns 0 bytes and an empty final packet is sent.
                    buflen = sr.Read(uppara.Buffer, 0, UpgradePara.UPDATE_PACKAGE_SIZE_NETX);
                    readLength += buflen;

                    if (buflen != UpgradePara.UPDATE_PACKAGE_SIZE_NETX)
                    {
                        if (readLength == fileLength)
                        {
                            loadfile = true;
                        }
                        else if (readLength != fileLength)
                        {
                            AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                            return;
                        }
                    }

                    // Zeroes the buffer past the bytes just read, so no data from the previous
                    // chunk is sent.
                    Array.Clear(uppara.Buffer, buflen, uppara.Buffer.Length - buflen);

                    uppara.BufIndex++;
                    // Data packets stop before the index reaches BUF_INDEX_END, which marks the
                    // final packet.
                    if (uppara.BufIndex >= UpgradePara.BUF_INDEX_END)
                    {
                        AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                        return;
                    }

                    if (loadfile)
                    {
                        // Last packet: e.g. 5 bytes left gives (5 + 1) >> 1 = 3 registers, with
                        // the sixth byte a cleared zero.
                        uppara.BufIndex = UpgradePara.BUF_INDEX_END;
                        size = ((buflen + 1) >> 1);
                    }
                    else
                    {
                        // Full chunks are always sent as 38 registers.
                        size = 38;
                    }

                    // One attempt only; a failed response and an exception both end the transfer.
                    i = 1;
                    while (i > 0)
                    {
                        try
                        {
                            if (reader.Upgrade(TmpDeviceInfo.DeviceId, uppara, (ushort)size) == ModbusErrEnum.MODBUS_ERR_NONE)
                                break;
                        }
                        catch { }
                        i--;
                    }
                    if (i == 0)
                    {
                        AddDebugInfo("Upgrade failed: download failed.");
                        return;
                    }
                    // Progress follows bytes read: 300 of 1,200 bytes gives 25.
                    setProcessBar((int)(((float)readLength / (float)fileLength) * 100));
                }

                if (loadfile)
                {
                    AddDebugInfo("Upgrade successed. Restarting...");
                    // After the reset, up to three reconnects are tried one second apart, using
                    // the address and baud rate or port saved at connect.
                    reader.Reset2Upgrade(TmpDeviceInfo.DeviceId);
                    //发送复位命令
                    for (int j = 3; j > 0; j--)
                    {
                        Thread.Sleep(1000);
                        if (reader.RfidConnect(address, baudrate))
                        {
                            reader.RfidGetDeviceInfo(TmpDeviceInfo.DeviceId, ref Deviceinfo);
                            AddDebugInfo(String.Format("Restart successed. Version:{0}.", Deviceinfo.Version), Color.Green);
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit after the file has opened, early returns included, so the
                // file is closed and a new upgrade can start.
                fs.Close();
                IsUpgrading = false;
            }
        }

        /// <summary>
        /// Sized transfer: checks that the file fits the device's image area and sends a
        /// BUF_INDEX_START packet, then exactly PkgCntMax data packets. A BUF_INDEX_END packet
        /// follows, and its acceptance counts as the device's file check; the device is then reset
        /// and reconnected.
        /// </summary>
        private void UpgradeProcess(Object obj)
        {
            String FilePath = (String)obj;
            FileStream fs = OpenUpgradeFile(FilePath);
            if (fs == null)
                return;
            FileInfo fileInfo = new FileInfo(FilePath);
            BinaryReader sr = new BinaryReader(fs);
            UpgradePara uppara = new UpgradePara();

            long fileLength = fileInfo.Length;
            long readLength = 0;
            int i = 0;
            int buflen = 0;
            bool loadfile = false;
            ushort PkgCntMax = UpgradePara.BUF_INDEX_MAX_72K;

            try
            {
                AddDebugInfo("Upgrading...");
                DeviceInfo TmpDeviceInfo = new DeviceInfo();
                byte RFIDId = 0x00;
                // Same sub-address choice as in UpgradeProcessUnsized: 0x10 to 0x40 for RF1 to
                // RF4, otherwise 0x00.
                if (tlp_update_item.Visible)
                {
                    if (rb_RF1.Checked)
                        RFIDId = 0x10;
                    else if (rb_RF2.Checked)
                        RFIDId = 0x20;
                    else if (rb_RF3.Checked)
                        RFIDId = 0x30;
                    else if (rb_RF4.Checked)
                        RFIDId = 0x40;
                    else
                        RFIDId = 0x00;
                }

                // The version read here, from the chosen module or from the device itself, sets
                // the packet limit.
                if (reader.RfidGetDeviceInfo(RFIDId, ref TmpDeviceInfo) == ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    PkgCntMax = GetPkgCntMax(TmpDeviceInfo.Version);
                    TmpDeviceInfo.DeviceId |= RFIDId;
                }
                else
                {
                    AddDebugInfo("Upgrade failed: Check version failed.", Color.Red);
                    return;
                }

                // A file larger than the image area is refused before the erase.
                if (fileLength > PkgCntMax * UpgradePara.UPDATE_PACKAGE_SIZE)
                {
                    AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                    return;
                }

                uppara.BufIndex = UpgradePara.BUF_INDEX_START;
                // The start packet is reported as the erase step.
                if (reader.Upgrade(TmpDeviceInfo.DeviceId, uppara) != ModbusErrEnum.MODBUS_ERR_NONE)
                {
                    AddDebugInfo("Upgrade failed: erase failed", Color.Red);
                    return;
                }

                // Exactly PkgCntMax packets of 128 bytes are sent. Once the file is exhausted, the
                // remaining packets are all zeros. The image area is PkgCntMax × 128 bytes, e.g.
                // 512 × 128 = 65,536; a file filling it ends with its last full packet.
                while (uppara.BufIndex < PkgCntMax)
                {
                    if (!loadfile)
                    {
                        buflen = sr.Read(uppara.Buffer, 0, UpgradePara.UPDATE_PACKAGE_SIZE);
                        readLength += buflen;

                        // Reaching the end of the file exactly on a full packet also sets
                        // loadfile, so all later packets are sent as zeros.
                        if (buflen != UpgradePara.UPDATE_PACKAGE_SIZE || readLength == fileLength)
                        {
                            if (readLength == fileLength)
                            {
                                loadfile = true;
                            }
                            else if (readLength != fileLength)
                            {
                                AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                                return;
                            }
                        }
                        Array.Clear(uppara.Buffer, buflen, uppara.Buffer.Length - buflen);
                    }
                    else
                        Array.Clear(uppara.Buffer, 0, uppara.Buffer.Length);

                    uppara.BufIndex++;
                    if (uppara.BufIndex >= UpgradePara.BUF_INDEX_END)
                    {
                        AddDebugInfo("Upgrade failed, please check the file.", Color.Red);
                        return;
                    }

                    // Each packet gets up to three attempts, and exceptions count as failed
                    // attempts.
                    i = 3;
                    while (i > 0)
                    {
                        try
                        {
                            if (reader.Upgrade(TmpDeviceInfo.DeviceId, uppara) == ModbusErrEnum.MODBUS_ERR_NONE)
                                break;
                        }
                        catch { }
                        i--;
                    }
                    if (i == 0)
                    {
                        AddDebugInfo("Upgrade failed: download failed.");
                        return;
                    }
                    // Progress follows packets sent, e.g. packet 128 of 512 gives 25.
                    setProcessBar((int)(((float)uppara.BufIndex / (float)PkgCntMax) * 100));
                }

                if (loadfile)
                {
                    // The end packet reuses the buffer of the last data packet; only the index
                    // changes.
                    uppara.BufIndex = UpgradePara.BUF_INDEX_END;
                    if (reader.Upgrade(TmpDeviceInfo.DeviceId, uppara) == ModbusErrEnum.MODBUS_ERR_NONE)
                    {
                        AddDebugInfo("Upgrade successed. Restarting...");
                        // Unlike the unsized path, this one uses Reset rather than Reset2Upgrade;
                        // up to three reconnects then follow, one second apart.
                        reader.Reset(TmpDeviceInfo.DeviceId);
                        //发送复位命令
                        for (int j = 3; j > 0; j--)
                        {
                            Thread.Sleep(1000);
                            if (reader.RfidConnect(address, baudrate))
                            {
                                reader.RfidGetDeviceInfo(TmpDeviceInfo.DeviceId, ref Deviceinfo);
                                AddDebugInfo(String.Format("Restart successed. Version:{0}.", Deviceinfo.Version), Color.Green);
                                break;
                            }
                        }
                    }
                    else
                    {
                        AddDebugInfo("Upgrade failed: file check failed.");
                    }
                }
            }
            finally
            {
                fs.Close();
                IsUpgrading = false;
            }
        }

        private void cb_ConnAddr_TextChanged(object sender, EventArgs e)
        {
            // Text matching neither pattern leaves the protocol and the field unchanged, e.g.
            // while a partial address is typed.
            if (cb_ConnAddr.Text.ToUpper().Contains("COM"))
            {
                l_BaudPort.Text = rm.GetString("BaudrateText");
                // Selects the first baud rate entry from the resources, if there is one.
                if (cb_BaudPort.Items.Count > 0)
                    cb_BaudPort.SelectedIndex = 0;
                rb_modbusrtu.Checked = true;
            }
            else if (cb_ConnAddr.Text.ToUpper().Contains("."))
            {
                l_BaudPort.Text = rm.GetString("l_BaudPort.Text");
                cb_BaudPort.Text = "502";
                rb_modbustcp.Checked = true;
            }
        }

        /// <summary>
        /// Reads and logs the version of one RF module when its radio button becomes checked; id
        /// &gt;&gt; 4 turns 0x10 to 0x40 into module numbers 1 to 4. A failure is logged with the
        /// Modbus error code.
        /// </summary>
        private void checkRFIDVersion(byte id)
        {
            DeviceInfo devInfo = new DeviceInfo();
            ModbusErrEnum res = reader.RfidGetDeviceInfo(id, ref devInfo);
            if (res == ModbusErrEnum.MODBUS_ERR_NONE)
            {
                AddDebugInfo(String.Format("RFID {0} Original Version:{1}", (id >> 4).ToString(), devInfo.Version));
            }
            else
            {
                AddDebugInfo(String.Format("Check RFID {0} Version ERROR:{1}", (id >> 4).ToString(), res.ToString()), Color.Red);
            }
        }

        /// <summary>
        /// Each RF handler acts only when its button becomes checked, not when it is unchecked, so
        /// one switch logs one version.
        /// </summary>
        private void rb_RF1_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_RF1.Checked)
                checkRFIDVersion(0x10);
        }

        private void rb_RF2_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_RF2.Checked)
                checkRFIDVersion(0x20);
        }

        private void rb_RF3_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_RF3.Checked)
                checkRFIDVersion(0x30);
        }

        private void rb_RF4_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_RF4.Checked)
                checkRFIDVersion(0x40);
        }
    }
}
