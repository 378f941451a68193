namespace RfidController
{
    partial class Upgrade
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Upgrade));
            this.gb_upgrade = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rtb_DebugInfo = new System.Windows.Forms.RichTextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.progressBar_upgrade = new System.Windows.Forms.ProgressBar();
            this.b_file_select = new System.Windows.Forms.Button();
            this.b_upgrade = new System.Windows.Forms.Button();
            this.tlp_update_item = new System.Windows.Forms.TableLayoutPanel();
            this.rb_protocol = new System.Windows.Forms.RadioButton();
            this.rb_main_mcu = new System.Windows.Forms.RadioButton();
            this.rb_gw = new System.Windows.Forms.RadioButton();
            this.rb_RF1 = new System.Windows.Forms.RadioButton();
            this.rb_RF3 = new System.Windows.Forms.RadioButton();
            this.rb_RF2 = new System.Windows.Forms.RadioButton();
            this.rb_RF4 = new System.Windows.Forms.RadioButton();
            this.gb_connection = new System.Windows.Forms.GroupBox();
            this.tlp_ConnectionCondition = new System.Windows.Forms.TableLayoutPanel();
            this.rb_modbusrtu = new System.Windows.Forms.RadioButton();
            this.l_ConnAddr = new System.Windows.Forms.Label();
            this.cb_ConnAddr = new System.Windows.Forms.ComboBox();
            this.rb_modbustcp = new System.Windows.Forms.RadioButton();
            this.b_Connect = new System.Windows.Forms.Button();
            this.pb_UpdateCom = new System.Windows.Forms.PictureBox();
            this.l_BaudPort = new System.Windows.Forms.Label();
            this.cb_BaudPort = new System.Windows.Forms.ComboBox();
            this.openFileDialog_bin = new System.Windows.Forms.OpenFileDialog();
            this.gb_upgrade.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlp_update_item.SuspendLayout();
            this.gb_connection.SuspendLayout();
            this.tlp_ConnectionCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).BeginInit();
            this.SuspendLayout();
            // 
            // gb_upgrade
            // 
            this.gb_upgrade.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gb_upgrade, "gb_upgrade");
            this.gb_upgrade.Name = "gb_upgrade";
            this.gb_upgrade.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.rtb_DebugInfo, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label24, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label23, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFilename, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.progressBar_upgrade, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.b_file_select, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.b_upgrade, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.tlp_update_item, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // rtb_DebugInfo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.rtb_DebugInfo, 4);
            resources.ApplyResources(this.rtb_DebugInfo, "rtb_DebugInfo");
            this.rtb_DebugInfo.Name = "rtb_DebugInfo";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // textBoxFilename
            // 
            resources.ApplyResources(this.textBoxFilename, "textBoxFilename");
            this.textBoxFilename.Name = "textBoxFilename";
            // 
            // progressBar_upgrade
            // 
            resources.ApplyResources(this.progressBar_upgrade, "progressBar_upgrade");
            this.progressBar_upgrade.Name = "progressBar_upgrade";
            this.progressBar_upgrade.Step = 1;
            // 
            // b_file_select
            // 
            resources.ApplyResources(this.b_file_select, "b_file_select");
            this.b_file_select.Name = "b_file_select";
            this.b_file_select.UseVisualStyleBackColor = true;
            this.b_file_select.Click += new System.EventHandler(this.b_file_select_Click);
            // 
            // b_upgrade
            // 
            resources.ApplyResources(this.b_upgrade, "b_upgrade");
            this.b_upgrade.Name = "b_upgrade";
            this.b_upgrade.UseVisualStyleBackColor = true;
            this.b_upgrade.Click += new System.EventHandler(this.b_upgrade_Click);
            // 
            // tlp_update_item
            // 
            resources.ApplyResources(this.tlp_update_item, "tlp_update_item");
            this.tlp_update_item.Controls.Add(this.rb_protocol, 0, 1);
            this.tlp_update_item.Controls.Add(this.rb_main_mcu, 0, 1);
            this.tlp_update_item.Controls.Add(this.rb_gw, 0, 0);
            this.tlp_update_item.Controls.Add(this.rb_RF1, 1, 0);
            this.tlp_update_item.Controls.Add(this.rb_RF3, 3, 0);
            this.tlp_update_item.Controls.Add(this.rb_RF2, 2, 0);
            this.tlp_update_item.Controls.Add(this.rb_RF4, 4, 0);
            this.tlp_update_item.Name = "tlp_update_item";
            // 
            // rb_protocol
            // 
            resources.ApplyResources(this.rb_protocol, "rb_protocol");
            this.rb_protocol.Name = "rb_protocol";
            this.rb_protocol.TabStop = true;
            this.rb_protocol.UseVisualStyleBackColor = true;
            // 
            // rb_main_mcu
            // 
            resources.ApplyResources(this.rb_main_mcu, "rb_main_mcu");
            this.tlp_update_item.SetColumnSpan(this.rb_main_mcu, 2);
            this.rb_main_mcu.Name = "rb_main_mcu";
            this.rb_main_mcu.TabStop = true;
            this.rb_main_mcu.UseVisualStyleBackColor = true;
            // 
            // rb_gw
            // 
            resources.ApplyResources(this.rb_gw, "rb_gw");
            this.rb_gw.Name = "rb_gw";
            this.rb_gw.TabStop = true;
            this.rb_gw.UseVisualStyleBackColor = true;
            // 
            // rb_RF1
            // 
            resources.ApplyResources(this.rb_RF1, "rb_RF1");
            this.rb_RF1.Name = "rb_RF1";
            this.rb_RF1.TabStop = true;
            this.rb_RF1.UseVisualStyleBackColor = true;
            this.rb_RF1.CheckedChanged += new System.EventHandler(this.rb_RF1_CheckedChanged);
            // 
            // rb_RF3
            // 
            resources.ApplyResources(this.rb_RF3, "rb_RF3");
            this.rb_RF3.Name = "rb_RF3";
            this.rb_RF3.TabStop = true;
            this.rb_RF3.UseVisualStyleBackColor = true;
            this.rb_RF3.CheckedChanged += new System.EventHandler(this.rb_RF3_CheckedChanged);
            // 
            // rb_RF2
            // 
            resources.ApplyResources(this.rb_RF2, "rb_RF2");
            this.rb_RF2.Name = "rb_RF2";
            this.rb_RF2.TabStop = true;
            this.rb_RF2.UseVisualStyleBackColor = true;
            this.rb_RF2.CheckedChanged += new System.EventHandler(this.rb_RF2_CheckedChanged);
            // 
            // rb_RF4
            // 
            resources.ApplyResources(this.rb_RF4, "rb_RF4");
            this.rb_RF4.Name = "rb_RF4";
            this.rb_RF4.TabStop = true;
            this.rb_RF4.UseVisualStyleBackColor = true;
            this.rb_RF4.CheckedChanged += new System.EventHandler(this.rb_RF4_CheckedChanged);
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
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbusrtu, 6, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.l_ConnAddr, 0, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_ConnAddr, 1, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbustcp, 5, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.b_Connect, 7, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.pb_UpdateCom, 2, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.l_BaudPort, 3, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_BaudPort, 4, 0);
            this.tlp_ConnectionCondition.Name = "tlp_ConnectionCondition";
            // 
            // rb_modbusrtu
            // 
            resources.ApplyResources(this.rb_modbusrtu, "rb_modbusrtu");
            this.rb_modbusrtu.Name = "rb_modbusrtu";
            this.rb_modbusrtu.UseVisualStyleBackColor = true;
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
            // rb_modbustcp
            // 
            resources.ApplyResources(this.rb_modbustcp, "rb_modbustcp");
            this.rb_modbustcp.Checked = true;
            this.rb_modbustcp.Name = "rb_modbustcp";
            this.rb_modbustcp.TabStop = true;
            this.rb_modbustcp.UseVisualStyleBackColor = true;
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
            // openFileDialog_bin
            // 
            this.openFileDialog_bin.FileName = "openFileDialog1";
            // 
            // Upgrade
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_upgrade);
            this.Controls.Add(this.gb_connection);
            this.Name = "Upgrade";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Upgrade_FormClosing);
            this.gb_upgrade.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tlp_update_item.ResumeLayout(false);
            this.tlp_update_item.PerformLayout();
            this.gb_connection.ResumeLayout(false);
            this.tlp_ConnectionCondition.ResumeLayout(false);
            this.tlp_ConnectionCondition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_upgrade;
        private System.Windows.Forms.GroupBox gb_connection;
        private System.Windows.Forms.TableLayoutPanel tlp_ConnectionCondition;
        private System.Windows.Forms.Label l_ConnAddr;
        private System.Windows.Forms.ComboBox cb_ConnAddr;
        private System.Windows.Forms.Button b_Connect;
        private System.Windows.Forms.PictureBox pb_UpdateCom;
        private System.Windows.Forms.Label l_BaudPort;
        private System.Windows.Forms.ComboBox cb_BaudPort;
        private System.Windows.Forms.Button b_upgrade;
        private System.Windows.Forms.Button b_file_select;
        private System.Windows.Forms.ProgressBar progressBar_upgrade;
        private System.Windows.Forms.TextBox textBoxFilename;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.OpenFileDialog openFileDialog_bin;
        private System.Windows.Forms.RadioButton rb_modbusrtu;
        private System.Windows.Forms.RadioButton rb_modbustcp;
        private System.Windows.Forms.RadioButton rb_RF2;
        private System.Windows.Forms.RadioButton rb_RF3;
        private System.Windows.Forms.RadioButton rb_RF4;
        private System.Windows.Forms.RadioButton rb_RF1;
        private System.Windows.Forms.RadioButton rb_gw;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tlp_update_item;
        private System.Windows.Forms.RichTextBox rtb_DebugInfo;
        private System.Windows.Forms.RadioButton rb_protocol;
        private System.Windows.Forms.RadioButton rb_main_mcu;
    }
}
