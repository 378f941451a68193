namespace RfidController
{
    partial class IpSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IpSet));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssl_Stat = new System.Windows.Forms.ToolStripStatusLabel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.l_IP = new System.Windows.Forms.Label();
            this.l_Gateway = new System.Windows.Forms.Label();
            this.tb_Ip_Cfg = new System.Windows.Forms.TextBox();
            this.tb_Mask_Cfg = new System.Windows.Forms.TextBox();
            this.tb_Gateway_Cfg = new System.Windows.Forms.TextBox();
            this.tb_MAC_Cfg = new System.Windows.Forms.TextBox();
            this.l_Mask = new System.Windows.Forms.Label();
            this.l_MAC = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.b_DeviceInfo_Set = new System.Windows.Forms.Button();
            this.b_Reset = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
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
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.l_IP, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.l_Gateway, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.tb_Ip_Cfg, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.tb_Mask_Cfg, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.tb_Gateway_Cfg, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.tb_MAC_Cfg, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.l_Mask, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.l_MAC, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 5);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // l_IP
            // 
            resources.ApplyResources(this.l_IP, "l_IP");
            this.l_IP.Name = "l_IP";
            // 
            // l_Gateway
            // 
            resources.ApplyResources(this.l_Gateway, "l_Gateway");
            this.l_Gateway.Name = "l_Gateway";
            // 
            // tb_Ip_Cfg
            // 
            resources.ApplyResources(this.tb_Ip_Cfg, "tb_Ip_Cfg");
            this.tb_Ip_Cfg.Name = "tb_Ip_Cfg";
            // 
            // tb_Mask_Cfg
            // 
            resources.ApplyResources(this.tb_Mask_Cfg, "tb_Mask_Cfg");
            this.tb_Mask_Cfg.Name = "tb_Mask_Cfg";
            // 
            // tb_Gateway_Cfg
            // 
            resources.ApplyResources(this.tb_Gateway_Cfg, "tb_Gateway_Cfg");
            this.tb_Gateway_Cfg.Name = "tb_Gateway_Cfg";
            // 
            // tb_MAC_Cfg
            // 
            resources.ApplyResources(this.tb_MAC_Cfg, "tb_MAC_Cfg");
            this.tb_MAC_Cfg.Name = "tb_MAC_Cfg";
            // 
            // l_Mask
            // 
            resources.ApplyResources(this.l_Mask, "l_Mask");
            this.l_Mask.Name = "l_Mask";
            // 
            // l_MAC
            // 
            resources.ApplyResources(this.l_MAC, "l_MAC");
            this.l_MAC.Name = "l_MAC";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // b_DeviceInfo_Set
            // 
            resources.ApplyResources(this.b_DeviceInfo_Set, "b_DeviceInfo_Set");
            this.b_DeviceInfo_Set.Name = "b_DeviceInfo_Set";
            this.b_DeviceInfo_Set.UseVisualStyleBackColor = true;
            this.b_DeviceInfo_Set.Click += new System.EventHandler(this.b_DeviceInfo_Set_Click);
            // 
            // b_Reset
            // 
            resources.ApplyResources(this.b_Reset, "b_Reset");
            this.b_Reset.Name = "b_Reset";
            this.b_Reset.UseVisualStyleBackColor = true;
            this.b_Reset.Click += new System.EventHandler(this.b_Reset_Click);
            // 
            // IpSet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.b_DeviceInfo_Set);
            this.Controls.Add(this.b_Reset);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IpSet";
            this.Tag = "1";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssl_Stat;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label l_IP;
        private System.Windows.Forms.Label l_Gateway;
        private System.Windows.Forms.Label l_MAC;
        private System.Windows.Forms.TextBox tb_Ip_Cfg;
        private System.Windows.Forms.TextBox tb_Mask_Cfg;
        private System.Windows.Forms.TextBox tb_Gateway_Cfg;
        private System.Windows.Forms.TextBox tb_MAC_Cfg;
        private System.Windows.Forms.Label l_Mask;
        private System.Windows.Forms.Button b_DeviceInfo_Set;
        private System.Windows.Forms.Button b_Reset;
        private System.Windows.Forms.Label label1;
    }
}
