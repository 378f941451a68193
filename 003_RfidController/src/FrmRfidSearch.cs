/*
 * Finds devices on the local network and lists them in a grid. The constructor fills the adapter
 * combo box and two parallel lists of adapter MACs and local endpoints. A Scan click asks
 * RfidReaderUdp.RfidGetDeviceInfo for devices through the selected adapter's endpoint. It also
 * starts a background packet capture on the matching pcap device, which for 1.5 seconds records
 * ARP senders whose MAC starts with a fixed prefix. Both result sets go through ShowDeviceInfo,
 * which merges rows by MAC on the UI thread, with the capture results arriving after the query
 * results. Double-clicking a row opens IpSet with that row's addresses and the endpoint of the
 * last scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using PacketDotNet;

using SharpPcap;

using Common;

using RfidLib;

namespace RfidController
{
    public partial class FrmRfidSearch : FrmFormet
    {
        /// <summary>
        /// Port given to every local endpoint built in GetNetworkInterfaces.
        /// </summary>
        int LocalPort = 5030;
        /// <summary>
        /// Endpoint used by the last successful scan, or null when the scan ran without an adapter;
        /// it is passed on to IpSet.
        /// </summary>
        IPEndPoint LocalIP;

        List<IPEndPoint> LocalNetworkIPEP = new List<IPEndPoint>();
        List<PhysicalAddress> LocalNetworkPhyAddr = new List<PhysicalAddress>();

        /// <summary>
        /// Filled on the capture callback thread and cleared on the UI thread, so every access
        /// outside ShowDeviceInfo takes threadLock.
        /// </summary>
        List<DeviceInfo> DeviceInfoLstCap = new List<DeviceInfo>();
        private Object threadLock = new Object();
        public FrmRfidSearch()
        {
            InitializeComponent();
            GetNetworkInterfaces();

            // The constructor does not wait for this thread; its result is ignored and exceptions
            // are swallowed.
            Thread th = new Thread(new ParameterizedThreadStart(LoadThreadMethod));
            th.IsBackground = true;
            th.Start();
        }

        private void LoadThreadMethod(object obj)
        {
            try
            {
                // Opens and closes each capture device once, off the UI thread, before any scan
                // uses the list.
                foreach (var item in CaptureDeviceList.Instance)
                {
                    item.Open();
                    item.Close();
                }
            }
            catch { }
        }

        private void b_Scan_Click(object sender, EventArgs e)
        {
            // The grid is cleared first, so row numbering and the MAC merge in ShowDeviceInfo
            // start from zero on each scan.
            dgv_DeviceLst.Rows.Clear();
            List<DeviceInfo> DeviceLst;
            if (cb_NetworkList.Items.Count == 0)
            {
                // With no usable adapter, devices are queried without a local endpoint and no
                // capture is started.
                DeviceLst = RfidReaderUdp.RfidGetDeviceInfo();
                LocalIP = null;
            }
            else
            {
                try
                {
                    foreach (var item in CaptureDeviceList.Instance)
                    {
                        item.Open();
                        // Combo items, LocalNetworkPhyAddr and LocalNetworkIPEP are filled in the
                        // same order, one per adapter, so SelectedIndex addresses all three.
                        if (item.MacAddress.Equals(LocalNetworkPhyAddr[cb_NetworkList.SelectedIndex]))
                        {
                            lock (threadLock) DeviceInfoLstCap.Clear();
                            Thread th = new Thread(new ParameterizedThreadStart(CapThreadMethod));
                            th.IsBackground = true;
                            // The matched device stays open here and is handed to the capture
                            // thread, while non-matching devices are closed below.
                            th.Start(item);
                            break;
                        }
                        item.Close();
                    }
                }
                catch { }

                try
                {
                    DeviceLst = RfidReaderUdp.RfidGetDeviceInfo(LocalNetworkIPEP[cb_NetworkList.SelectedIndex]);
                    LocalIP = LocalNetworkIPEP[cb_NetworkList.SelectedIndex];
                }
                catch
                {
                    GetNetworkInterfaces();
                    SetStatus("Please re-scan.");
                    return;
                }
            }
            ShowDeviceInfo(DeviceLst);
        }

        private void CapThreadMethod(object obj)
        {
            try
            {
                ICaptureDevice device = (ICaptureDevice)obj;
                device.OnPacketArrival += Device_OnPacketArrival;
                // Promiscuous mode with a 1000 ms read timeout, so ARP frames not addressed to
                // this host are also seen.
                device.Open(DeviceModes.Promiscuous, 1000);
                device.StartCapture();//开始捕获

                // Only ARP packets that arrive in this 1500 ms window are recorded; after it the
                // handler is detached before the device is stopped and closed.
                Thread.Sleep(1500);
                device.OnPacketArrival -= Device_OnPacketArrival;
                device.StopCapture();//停止捕获
                device.Close();

                // Runs after the query results were shown, so captured entries merge into the
                // existing rows by MAC.
                ShowDeviceInfo(DeviceInfoLstCap);
            }
            catch { }
        }

        private void Device_OnPacketArrival(object sender, PacketCapture e)
        {
            var raw = e.GetPacket();
            // Non-Ethernet frames are skipped because the ARP fields are read through the Ethernet
            // layer.
            if (raw.LinkLayerType == LinkLayers.Ethernet)
            {
                var packet = Packet.ParsePacket(raw.LinkLayerType, raw.Data);
                var ethernetPacket = packet.Extract<EthernetPacket>();
                if (ethernetPacket.Type == EthernetType.Arp)
                {
                    var arp = packet.Extract<ArpPacket>();
                    string mac = arp.SenderHardwareAddress.ToString();
                    // PhysicalAddress.ToString gives uppercase hex with no separators, so this
                    // matches the vendor prefix at the start of the sender's hardware address.
                    if (mac.StartsWith("1CE3E8"))
                    {
                        lock (threadLock)
                        {
                            // Captured entries set only MAC and IP, so the version, mask and
                            // gateway columns are filled only by the query results.
                            DeviceInfo dev = new DeviceInfo();
                            dev.MAC = Tools.MacFormat(arp.SenderHardwareAddress.ToString());
                            dev.IPAddr = arp.SenderProtocolAddress.ToString();
                            DeviceInfoLstCap.Add(dev);
                        }
                    }
                }
            }
        }

        private void GetNetworkInterfaces()
        {
            // All three collections are rebuilt together so that their indexes stay aligned.
            LocalNetworkIPEP.Clear();
            LocalNetworkPhyAddr.Clear();
            cb_NetworkList.Items.Clear();
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in adapters)
            {
                if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    cb_NetworkList.Items.Add(String.Format("{0}({1})", adapter.Name, adapter.Description));
                    LocalNetworkPhyAddr.Add(adapter.GetPhysicalAddress());

                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    var unicastIPAddressInformationCollection = properties.UnicastAddresses;
                    // One endpoint per adapter, on LocalPort, so SelectedIndex addresses it too: the
                    // adapter's first IPv4 address, or any address when it has none.
                    LocalNetworkIPEP.Add(new IPEndPoint(IPAddress.Any, LocalPort));
                    foreach (var x in unicastIPAddressInformationCollection)
                    {
                        if (x.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            LocalNetworkIPEP[LocalNetworkIPEP.Count - 1] = new IPEndPoint(x.Address, LocalPort);
                            break;
                        }
                    }
                }
            }
            // Selecting index 0 gives b_Scan_Click a valid SelectedIndex whenever the list is not
            // empty.
            if (cb_NetworkList.Items.Count > 0) cb_NetworkList.SelectedIndex = 0;
            else SetStatus("No network interface found.");
        }

        private void ShowDeviceInfo(List<DeviceInfo> DeviceLst)
        {
            // With nothing new, only the status is updated, and it reports the rows already in the
            // grid.
            if (DeviceLst == null || DeviceLst.Count == 0)
            {
                SetStatus(String.Format("Scan finished,{0} device found.", dgv_DeviceLst.Rows.Count.ToString()));
                return;
            }
            // BeginInvoke is used because this method is also called from the capture thread, and
            // grid changes must run on the UI thread.
            this.BeginInvoke(new EventHandler((object e, EventArgs ex) =>
            {
                foreach (var item in DeviceLst)
                {
                    bool newFlg = true;
                    for (int i = 0; i < dgv_DeviceLst.Rows.Count; i++)
                    {
                        // Column 5 holds the MAC, the key for merging, so a device found by both
                        // the query and the capture gets a single row.
                        if (dgv_DeviceLst[5, i].Value.ToString().Equals(item.MAC))
                        {
                            if (item.Version != "")
                            {
                                dgv_DeviceLst[1, i].Value = item.Version;
                            }

                            // Mask is updated together with the gateway, and only when a gateway
                            // is present, so blank values never overwrite filled cells.
                            if (item.GateWay != "")
                            {
                                dgv_DeviceLst[3, i].Value = item.Mask;
                                dgv_DeviceLst[4, i].Value = item.GateWay;
                            }

                            newFlg = false;
                            break;
                        }
                    }

                    if (newFlg)
                    {
                        // The first column is a 1-based row number; with 2 rows already shown, a
                        // new device gets 3.
                        dgv_DeviceLst.Rows.Add(dgv_DeviceLst.Rows.Count + 1, item.Version, item.IPAddr, item.Mask, item.GateWay, item.MAC);
                    }
                }
                SetStatus(String.Format("Scan finished,{0} device found.", dgv_DeviceLst.Rows.Count.ToString()));
            }));
        }

        private void SetStatus(string stat)
        {
            // Before the window handle exists, as during the constructor's GetNetworkInterfaces
            // call, BeginInvoke cannot be used, so the label is set directly.
            if (!IsHandleCreated) { l_status.Text = stat; return; }
            this.BeginInvoke(new EventHandler((object e, EventArgs ex) =>
            {
                l_status.Text = stat;
                l_status.Refresh();
            }));
        }

        private void dgv_DeviceLst_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the column header row.
            if (e.RowIndex < 0) return;
            if (dgv_DeviceLst.RowCount < e.RowIndex) return;
            // Columns 2 to 5 are IP, mask, gateway and MAC, in the order the designer adds them.
            string ip = (string)dgv_DeviceLst[2, e.RowIndex].Value;
            string mask = (string)dgv_DeviceLst[3, e.RowIndex].Value;
            string gateWay = (string)dgv_DeviceLst[4, e.RowIndex].Value;
            string mac = (string)dgv_DeviceLst[5, e.RowIndex].Value;

            IpSet dlg = new IpSet(LocalIP, ip, mask, gateWay, mac);
            // Shown modelessly, so several rows can be opened at once.
            dlg.Show();
        }
    }
}
