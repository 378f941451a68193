using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using RfidLib;
using System.Resources;
namespace RfidController
{
    public partial class IpSet : FrmFormet
    {
        ResourceManager rm = null;
        string IpSaved;
        IPEndPoint LocalIP;
        public IpSet(IPEndPoint LocalIPEP,string ip, string mask, string gateway, string mac)
        {
            InitializeComponent();
            rm = new ResourceManager(this.GetType());
            tb_Ip_Cfg.Text = ip;
            tb_Mask_Cfg.Text = mask;
            tb_Gateway_Cfg.Text = gateway;
            tb_MAC_Cfg.Text = mac;
            LocalIP = LocalIPEP;
            // The Reset button uses this copy rather than the text box, so editing the IP field
            // before pressing Reset does not change which device is reset.
            IpSaved = ip;
        }
        private void ShowDeviceInfo(DeviceInfo info)
        {
            tb_Ip_Cfg.Text = info.IPAddr;
            tb_Mask_Cfg.Text = info.Mask;
            tb_Gateway_Cfg.Text = info.GateWay;
            tb_MAC_Cfg.Text = info.MAC;
        }
        private void SetStatus(string stat)
        {
            // BeginInvoke queues the label update on the form's UI thread and returns at once. The
            // resource string becomes a fixed prefix before the status text.
            this.BeginInvoke(new EventHandler(delegate
            {
                tssl_Stat.Text = rm.GetString("tssl_Stat.Text")+ stat;
            }));
        }
        private void b_DeviceInfo_Set_Click(object sender, EventArgs e)
        {
            ModbusErrEnum ret = ModbusErrEnum.MODBUS_ERR_NONE;
            // With no local endpoint given, the overload without one is used. Otherwise the
            // broadcast is sent through LocalIP. Both calls pass the MAC first, then the IP, mask
            // and gateway.
            if (LocalIP == null) ret = RfidReaderUdp.RfidSetNetAddress("255.255.255.255",
                    tb_MAC_Cfg.Text, tb_Ip_Cfg.Text, tb_Mask_Cfg.Text, tb_Gateway_Cfg.Text);
            else ret = RfidReaderUdp.RfidSetNetAddress(LocalIP,
                 "255.255.255.255", tb_MAC_Cfg.Text, tb_Ip_Cfg.Text, tb_Mask_Cfg.Text, tb_Gateway_Cfg.Text);
            if (ret == ModbusErrEnum.MODBUS_ERR_NONE) 
            {
                SetStatus("Set OK!");
            } else {
                SetStatus("Set ERR:" + ret.ToString());
            }
        }
        private void b_Reset_Click(object sender, EventArgs e)
        {
            RfidReaderUdp.Reset(IpSaved);
        }
    }
}
