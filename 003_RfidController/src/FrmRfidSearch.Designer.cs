namespace RfidController
{
    partial class FrmRfidSearch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRfidSearch));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.cb_NetworkList = new System.Windows.Forms.ComboBox();
            this.l_status = new System.Windows.Forms.Label();
            this.dgv_DeviceLst = new System.Windows.Forms.DataGridView();
            this.c_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Ip = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Gateway = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Mac = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.b_Scan = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DeviceLst)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.cb_NetworkList, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.l_status, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.dgv_DeviceLst, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.b_Scan, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cb_NetworkList
            // 
            resources.ApplyResources(this.cb_NetworkList, "cb_NetworkList");
            this.cb_NetworkList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_NetworkList.FormattingEnabled = true;
            this.cb_NetworkList.Name = "cb_NetworkList";
            // 
            // l_status
            // 
            resources.ApplyResources(this.l_status, "l_status");
            this.l_status.Name = "l_status";
            // 
            // dgv_DeviceLst
            // 
            this.dgv_DeviceLst.AllowUserToAddRows = false;
            this.dgv_DeviceLst.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_DeviceLst.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.c_index,
            this.c_version,
            this.c_Ip,
            this.c_Mask,
            this.c_Gateway,
            this.c_Mac});
            this.tableLayoutPanel2.SetColumnSpan(this.dgv_DeviceLst, 3);
            resources.ApplyResources(this.dgv_DeviceLst, "dgv_DeviceLst");
            this.dgv_DeviceLst.Name = "dgv_DeviceLst";
            this.dgv_DeviceLst.ReadOnly = true;
            this.dgv_DeviceLst.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dgv_DeviceLst.RowTemplate.Height = 23;
            this.dgv_DeviceLst.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_DeviceLst_CellDoubleClick);
            // 
            // c_index
            // 
            resources.ApplyResources(this.c_index, "c_index");
            this.c_index.Name = "c_index";
            this.c_index.ReadOnly = true;
            // 
            // c_version
            // 
            resources.ApplyResources(this.c_version, "c_version");
            this.c_version.Name = "c_version";
            this.c_version.ReadOnly = true;
            // 
            // c_Ip
            // 
            resources.ApplyResources(this.c_Ip, "c_Ip");
            this.c_Ip.Name = "c_Ip";
            this.c_Ip.ReadOnly = true;
            // 
            // c_Mask
            // 
            resources.ApplyResources(this.c_Mask, "c_Mask");
            this.c_Mask.Name = "c_Mask";
            this.c_Mask.ReadOnly = true;
            // 
            // c_Gateway
            // 
            resources.ApplyResources(this.c_Gateway, "c_Gateway");
            this.c_Gateway.Name = "c_Gateway";
            this.c_Gateway.ReadOnly = true;
            // 
            // c_Mac
            // 
            resources.ApplyResources(this.c_Mac, "c_Mac");
            this.c_Mac.Name = "c_Mac";
            this.c_Mac.ReadOnly = true;
            // 
            // b_Scan
            // 
            resources.ApplyResources(this.b_Scan, "b_Scan");
            this.b_Scan.Name = "b_Scan";
            this.b_Scan.UseVisualStyleBackColor = true;
            this.b_Scan.Click += new System.EventHandler(this.b_Scan_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FrmRfidSearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "FrmRfidSearch";
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DeviceLst)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label l_status;
        private System.Windows.Forms.DataGridView dgv_DeviceLst;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_index;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_version;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Ip;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Gateway;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Mac;
        private System.Windows.Forms.Button b_Scan;
        private System.Windows.Forms.ComboBox cb_NetworkList;
        private System.Windows.Forms.Label label1;
    }
}
