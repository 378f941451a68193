/*
 * Checks that UICulture.ApplyCulture relabels an RfidTest window from its own resources and then
 * back again. The expected strings come from a ResourceManager over the form's resources, once for
 * "zh" and once for the invariant culture. TextOf finds each key in a different place: the form
 * title, a control nested in group boxes, or a status-strip item. The thread's UI culture is saved
 * and restored so other tests keep their culture.
 */
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using RfidController;
using Xunit;

namespace Tests.RfidController
{
    public class UICultureTests
    {
        // Window title, a button inside nested group boxes, and a status-strip item.
        static readonly string[] Keys = { "$this", "b_test", "tssl_Stat" };

        static string TextOf(Form form, string key)
        {
            if (key == "$this") return form.Text;
            // A ToolStripStatusLabel is not a control, so Controls.Find cannot reach it and the
            // label is taken from the strip's Items.
            if (key == "tssl_Stat") return form.Controls.OfType<StatusStrip>().Single().Items[key].Text;
            // Passing true searches child controls at every depth, which reaches b_test inside its
            // group boxes.
            return form.Controls.Find(key, true).Single().Text;
        }

        [Fact]
        public void ApplyCultureSwitchesRfidTestToChineseAndBack()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            ResourceManager rm = new ResourceManager(typeof(RfidTest));
            try
            {
                using (RfidTest form = new RfidTest())
                {
                    Assert.True(UICulture.ApplyCulture(form, UICulture.CultureName.ZH));
                    foreach (string key in Keys)
                    {
                        string zh = rm.GetString(key + ".Text", new CultureInfo("zh"));
                        // The Chinese text must differ from the invariant text, otherwise the
                        // switch could not be seen.
                        Assert.NotEqual(rm.GetString(key + ".Text", CultureInfo.InvariantCulture), zh);
                        Assert.Equal(zh, TextOf(form, key));
                    }

                    Assert.True(UICulture.ApplyCulture(form, UICulture.CultureName.EN));
                    foreach (string key in Keys)
                        Assert.Equal(rm.GetString(key + ".Text", CultureInfo.InvariantCulture), TextOf(form, key));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
