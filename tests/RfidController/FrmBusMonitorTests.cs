/*
 * Opens FrmBusMonitor and checks its initial layout: the title, the connection combo box, the
 * Monitor button, and the five columns of the traffic grid. The grid height check shows that the
 * grid is laid out with real space and not collapsed.
 */
using System.Linq;
using System.Windows.Forms;
using RfidController;
using Xunit;

namespace Tests.RfidController
{
    public class FrmBusMonitorTests
    {
        [Fact]
        public void OpensWithItsConnectionBarAndGrid()
        {
            using (FrmBusMonitor form = new FrmBusMonitor())
            {
                form.Show();
                Assert.True(Ui.Until(() => form.Visible));
                Assert.Equal("Bus Monitor", form.Text);
                Assert.True(Ui.Get<ComboBox>(form, "cb_ConnAddr").Visible);
                Assert.Equal("Monitor", Ui.Get<Button>(form, "b_monitor").Text);
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Assert.Equal(new[] { "Time", "Address", "Function", "Request", "Response" },
                    grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.True(grid.Height > 100);
            }
        }
    }
}
