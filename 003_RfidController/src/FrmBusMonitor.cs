/*
 * Windows form that builds its designer controls, then a resource manager keyed to the form's own
 * type. Each instance creates its own reader, device-info, stat and tag-info objects when it is
 * constructed.
 */
using System;
using System.Windows.Forms;
using RfidLib;
using System.Resources;
namespace RfidController
{
    public partial class FrmBusMonitor : FrmFormet
    {
        RfidReader Rfid = new RfidReader();
        DeviceInfo _DeviceInfo = new DeviceInfo();
        private ResourceManager rm = null;
        public FrmBusMonitor()
        {
            InitializeComponent();
            rm = new ResourceManager(this.GetType());
        }
        RfidStat StatLstTag = new RfidStat();
        TagInfo InfoLstTag = new TagInfo();
        private void SetStatus(string stat)
        {
            this.BeginInvoke(new EventHandler(delegate
            {
            }));
        }
    }
}
