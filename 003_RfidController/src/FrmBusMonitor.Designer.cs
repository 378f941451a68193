namespace RfidController
{
    partial class FrmBusMonitor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBusMonitor));
            this.gb_Monitor = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gb_connection = new System.Windows.Forms.GroupBox();
            this.tlp_ConnectionCondition = new System.Windows.Forms.TableLayoutPanel();
            this.l_ConnAddr = new System.Windows.Forms.Label();
            this.cb_ConnAddr = new System.Windows.Forms.ComboBox();
            this.b_monitor = new System.Windows.Forms.Button();
            this.gb_Monitor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.gb_connection.SuspendLayout();
            this.tlp_ConnectionCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_Monitor
            // 
            this.gb_Monitor.Controls.Add(this.dataGridView1);
            resources.ApplyResources(this.gb_Monitor, "gb_Monitor");
            this.gb_Monitor.Name = "gb_Monitor";
            this.gb_Monitor.TabStop = false;
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            this.Column2.FillWeight = 200F;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.FillWeight = 200F;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            this.Column4.FillWeight = 200F;
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // Column5
            // 
            this.Column5.FillWeight = 200F;
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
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
            this.tlp_ConnectionCondition.Controls.Add(this.l_ConnAddr, 0, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_ConnAddr, 1, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.b_monitor, 7, 0);
            this.tlp_ConnectionCondition.Name = "tlp_ConnectionCondition";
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
            // 
            // b_monitor
            // 
            resources.ApplyResources(this.b_monitor, "b_monitor");
            this.b_monitor.BackColor = System.Drawing.SystemColors.Control;
            this.b_monitor.Name = "b_monitor";
            this.b_monitor.UseVisualStyleBackColor = false;
            // 
            // FrmBusMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_Monitor);
            this.Controls.Add(this.gb_connection);
            this.Name = "FrmBusMonitor";
            this.gb_Monitor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.gb_connection.ResumeLayout(false);
            this.tlp_ConnectionCondition.ResumeLayout(false);
            this.tlp_ConnectionCondition.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_connection;
        private System.Windows.Forms.TableLayoutPanel tlp_ConnectionCondition;
        private System.Windows.Forms.Label l_ConnAddr;
        private System.Windows.Forms.ComboBox cb_ConnAddr;
        private System.Windows.Forms.Button b_monitor;
        private System.Windows.Forms.GroupBox gb_Monitor;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
    }
}
