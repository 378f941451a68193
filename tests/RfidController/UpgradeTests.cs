/*
 * Drives the Upgrade form through its Browse and Upgrade buttons and compares the image each
 * reader receives with the chosen file. UpgradeWith waits up to a minute for the restart message.
 * Firmware writes random bytes seeded by the length, so a given size always gives the same
 * content. Reader A, a gateway, offers the gateway and four RF modules. Reader B offers its
 * protocol stack instead. Unreadable files, oversized files and a missing file selection are each
 * reported in the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RfidController;
using Xunit;

namespace Tests.RfidController
{
    public class UpgradeTests
    {
        static string Log(Form form)
        {
            return Ui.Get<RichTextBox>(form, "rtb_DebugInfo").Text;
        }

        static void Connect(Form form, string ip)
        {
            Ui.Get<ComboBox>(form, "cb_ConnAddr").Text = ip;
            Ui.Get<Button>(form, "b_Connect").PerformClick();
            Assert.True(Ui.Until(() => Log(form).Contains("Connection established")), Log(form));
        }

        // Chooses the file through the form's Browse button, then upgrades and waits for the restart.
        static void UpgradeWith(Form form, string file)
        {
            Ui.AnswerFileDialog(Ui.Get<OpenFileDialog>(form, "openFileDialog_bin"), file);
            Ui.Get<Button>(form, "b_file_select").PerformClick();
            // Browse copies the chosen path into textBoxFilename, and the upgrade reads the file
            // from that path.
            Assert.Equal(file, Ui.Get<TextBox>(form, "textBoxFilename").Text);
            Ui.Get<Button>(form, "b_upgrade").PerformClick();
            Assert.True(Ui.Until(() => Log(form).Contains("Restart successed"), 60000), Log(form));
            Assert.Contains("Upgrade successed. Restarting...", Log(form));
        }

        static byte[] Firmware(string path, int length)
        {
            byte[] data = new byte[length];
            new Random(length).NextBytes(data);
            File.WriteAllBytes(path, data);
            return data;
        }

        [Fact]
        public void UpgradesAGatewaysRfModuleIn128ByteRecords()
        {
            string file = Path.Combine(Path.GetTempPath(), "rf2.bin");
            byte[] data = Firmware(file, 1000);
            try
            {
                using (Upgrade form = new Upgrade())
                {
                    form.Show();
                    Connect(form, StandIn.IpA);
                    string[] shown = { "rb_gw", "rb_RF1", "rb_RF2", "rb_RF3", "rb_RF4", "rb_protocol", "rb_main_mcu" };
                    // For A the gateway and RF module choices are visible, and the protocol and
                    // main MCU choices are hidden.
                    Assert.Equal(new[] { true, true, true, true, true, false, false }, shown.Select(n => Ui.Get<RadioButton>(form, n).Visible));

                    Ui.Get<RadioButton>(form, "rb_RF2").Checked = true;
                    Assert.True(Ui.Until(() => Log(form).Contains("RFID 2 Original Version:" + StandIn.Env("STANDIN_A_MODULE_VERSION"))), Log(form));

                    UpgradeWith(form, file);
                    // RF module 2 (unit 0x20), version 41.xx: 512 records of 128 bytes, the rest zeros.
                    byte[] image = File.ReadAllBytes(StandIn.Env("STANDIN_A_IMG") + ".2");
                    // 512 × 128 = 65536 bytes. The 1000 file bytes come first and the rest of the
                    // image is padded with zeros.
                    Assert.Equal(512 * 128, image.Length);
                    Assert.Equal(data, image.Take(data.Length));
                    Assert.All(image.Skip(data.Length), b => Assert.Equal(0, b));
                    form.Close();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // RF module 1 (version 41.xx) takes 512 records of 128 bytes: a file filling them all is
        // sent and checked; a locked file or a larger one is reported as a bad file.
        [Fact]
        public void UpgradesAFileFillingTheImageAndReportsALockedOrLargerOne()
        {
            string file = Path.Combine(Path.GetTempPath(), "rf1.bin");
            byte[] data = Firmware(file, 512 * 128);
            try
            {
                using (Upgrade form = new Upgrade())
                {
                    form.Show();
                    Connect(form, StandIn.IpA);
                    Ui.Get<RadioButton>(form, "rb_RF1").Checked = true;
                    Action badFile = () =>
                    {
                        // The log is cleared first so that the failure message found belongs to
                        // this attempt.
                        Ui.Get<RichTextBox>(form, "rtb_DebugInfo").Clear();
                        Ui.AnswerFileDialog(Ui.Get<OpenFileDialog>(form, "openFileDialog_bin"), file);
                        Ui.Get<Button>(form, "b_file_select").PerformClick();
                        Ui.Get<Button>(form, "b_upgrade").PerformClick();
                        Assert.True(Ui.Until(() => Log(form).Contains("Upgrade failed, please check the file."), 20000), Log(form));
                    };
                    // FileShare.None keeps the form from opening the file while this stream is
                    // held, so the attempt fails as a bad file.
                    using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                        badFile();

                    UpgradeWith(form, file);
                    // A file of exactly 65536 bytes fills every record, so the image equals the
                    // file with no padding.
                    Assert.Equal(data, File.ReadAllBytes(StandIn.Env("STANDIN_A_IMG") + ".1"));

                    // One byte more than the 512 records can hold is reported as a bad file.
                    Firmware(file, 512 * 128 + 1);
                    badFile();
                    form.Close();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UpgradesAUhfReadersProtocolStackIn76ByteRecords()
        {
            string file = Path.Combine(Path.GetTempPath(), "FWUPDATE.zip");
            byte[] data = Firmware(file, 1000);
            try
            {
                using (Upgrade form = new Upgrade())
                {
                    form.Show();
                    Connect(form, StandIn.IpB);
                    Assert.True(Ui.Get<RadioButton>(form, "rb_protocol").Visible);
                    // For B the protocol stack choice is offered and the gateway choice is not.
                    Assert.False(Ui.Get<RadioButton>(form, "rb_gw").Visible);

                    // No file has been chosen yet, so the upgrade asks for a file instead of
                    // starting.
                    Ui.Get<Button>(form, "b_upgrade").PerformClick();
                    Assert.True(Ui.Until(() => Log(form).Contains("Please re-select the file.")));

                    Ui.Get<RadioButton>(form, "rb_protocol").Checked = true;
                    UpgradeWith(form, file);
                    Assert.Equal(data, File.ReadAllBytes(StandIn.Env("STANDIN_B_IMG")));
                    form.Close();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
