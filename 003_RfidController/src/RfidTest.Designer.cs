using RfidLib;
namespace RfidController
{
    partial class RfidTest
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RfidTest));
            this.gb_RfidOper = new System.Windows.Forms.GroupBox();
            this.gb_test_result = new System.Windows.Forms.GroupBox();
            this.dgv_test_result = new System.Windows.Forms.DataGridView();
            this.c_Func = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_Data = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_agvT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms_clr = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gb_read_set = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tb_test_cnt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tb_test_interval = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cb_read_uid = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_startAddr = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_number = new System.Windows.Forms.TextBox();
            this.cb_datacheck = new System.Windows.Forms.CheckBox();
            this.b_test = new System.Windows.Forms.Button();
            this.cb_read_mem = new System.Windows.Forms.CheckBox();
            this.cb_write_mem = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssl_Stat = new System.Windows.Forms.ToolStripStatusLabel();
            this.gb_connection = new System.Windows.Forms.GroupBox();
            this.tlp_ConnectionCondition = new System.Windows.Forms.TableLayoutPanel();
            this.l_ConnAddr = new System.Windows.Forms.Label();
            this.cb_ConnAddr = new System.Windows.Forms.ComboBox();
            this.b_Connect = new System.Windows.Forms.Button();
            this.pb_UpdateCom = new System.Windows.Forms.PictureBox();
            this.rb_modbustcp = new System.Windows.Forms.RadioButton();
            this.l_BaudPort = new System.Windows.Forms.Label();
            this.cb_BaudPort = new System.Windows.Forms.ComboBox();
            this.rb_modbusrtu = new System.Windows.Forms.RadioButton();
            this.l_deviceID = new System.Windows.Forms.Label();
            this.tb_deviceID = new System.Windows.Forms.TextBox();
            this.gb_RfidOper.SuspendLayout();
            this.gb_test_result.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_test_result)).BeginInit();
            this.cms_clr.SuspendLayout();
            this.gb_read_set.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gb_connection.SuspendLayout();
            this.tlp_ConnectionCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).BeginInit();
            this.SuspendLayout();
            // 
            // gb_RfidOper
            // 
            this.gb_RfidOper.Controls.Add(this.gb_test_result);
            this.gb_RfidOper.Controls.Add(this.gb_read_set);
            resources.ApplyResources(this.gb_RfidOper, "gb_RfidOper");
            this.gb_RfidOper.Name = "gb_RfidOper";
            this.gb_RfidOper.TabStop = false;
            // 
            // gb_test_result
            // 
            this.gb_test_result.Controls.Add(this.dgv_test_result);
            resources.ApplyResources(this.gb_test_result, "gb_test_result");
            this.gb_test_result.Name = "gb_test_result";
            this.gb_test_result.TabStop = false;
            // 
            // dgv_test_result
            // 
            this.dgv_test_result.AllowUserToAddRows = false;
            this.dgv_test_result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_test_result.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.c_Func,
            this.c_Data,
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.c_agvT});
            this.dgv_test_result.ContextMenuStrip = this.cms_clr;
            resources.ApplyResources(this.dgv_test_result, "dgv_test_result");
            this.dgv_test_result.Name = "dgv_test_result";
            this.dgv_test_result.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dgv_test_result.RowTemplate.Height = 23;
            // 
            // c_Func
            // 
            resources.ApplyResources(this.c_Func, "c_Func");
            this.c_Func.Name = "c_Func";
            // 
            // c_Data
            // 
            resources.ApplyResources(this.c_Data, "c_Data");
            this.c_Data.Name = "c_Data";
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // c_agvT
            // 
            resources.ApplyResources(this.c_agvT, "c_agvT");
            this.c_agvT.Name = "c_agvT";
            // 
            // cms_clr
            // 
            this.cms_clr.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cms_clr.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.cms_clr.Name = "cms_clr";
            resources.ApplyResources(this.cms_clr, "cms_clr");
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // gb_read_set
            // 
            this.gb_read_set.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gb_read_set, "gb_read_set");
            this.gb_read_set.Name = "gb_read_set";
            this.gb_read_set.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tb_test_cnt, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tb_test_interval, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.cb_read_uid, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label5, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.tb_startAddr, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.label6, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.tb_number, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.cb_datacheck, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.b_test, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.cb_read_mem, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.cb_write_mem, 4, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tb_test_cnt
            // 
            resources.ApplyResources(this.tb_test_cnt, "tb_test_cnt");
            this.tb_test_cnt.Name = "tb_test_cnt";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tb_test_interval
            // 
            resources.ApplyResources(this.tb_test_interval, "tb_test_interval");
            this.tb_test_interval.Name = "tb_test_interval";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cb_read_uid
            // 
            resources.ApplyResources(this.cb_read_uid, "cb_read_uid");
            this.cb_read_uid.Checked = true;
            this.cb_read_uid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_read_uid.Name = "cb_read_uid";
            this.cb_read_uid.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tb_startAddr
            // 
            resources.ApplyResources(this.tb_startAddr, "tb_startAddr");
            this.tb_startAddr.Name = "tb_startAddr";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tb_number
            // 
            resources.ApplyResources(this.tb_number, "tb_number");
            this.tb_number.Name = "tb_number";
            // 
            // cb_datacheck
            // 
            resources.ApplyResources(this.cb_datacheck, "cb_datacheck");
            this.cb_datacheck.Checked = true;
            this.cb_datacheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_datacheck.Name = "cb_datacheck";
            this.cb_datacheck.UseVisualStyleBackColor = true;
            // 
            // b_test
            // 
            resources.ApplyResources(this.b_test, "b_test");
            this.b_test.BackColor = System.Drawing.SystemColors.Control;
            this.b_test.Name = "b_test";
            this.b_test.UseVisualStyleBackColor = false;
            this.b_test.Click += new System.EventHandler(this.b_test_Click);
            // 
            // cb_read_mem
            // 
            resources.ApplyResources(this.cb_read_mem, "cb_read_mem");
            this.cb_read_mem.Name = "cb_read_mem";
            this.cb_read_mem.UseVisualStyleBackColor = true;
            this.cb_read_mem.CheckedChanged += new System.EventHandler(this.cb_read_mem_CheckedChanged);
            // 
            // cb_write_mem
            // 
            resources.ApplyResources(this.cb_write_mem, "cb_write_mem");
            this.cb_write_mem.Name = "cb_write_mem";
            this.cb_write_mem.UseVisualStyleBackColor = true;
            this.cb_write_mem.CheckedChanged += new System.EventHandler(this.cb_write_mem_CheckedChanged);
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
            this.tlp_ConnectionCondition.Controls.Add(this.b_Connect, 6, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.pb_UpdateCom, 2, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbustcp, 5, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.l_BaudPort, 0, 1);
            this.tlp_ConnectionCondition.Controls.Add(this.cb_BaudPort, 1, 1);
            this.tlp_ConnectionCondition.Controls.Add(this.rb_modbusrtu, 5, 1);
            this.tlp_ConnectionCondition.Controls.Add(this.l_deviceID, 3, 0);
            this.tlp_ConnectionCondition.Controls.Add(this.tb_deviceID, 4, 0);
            this.tlp_ConnectionCondition.Name = "tlp_ConnectionCondition";
            // 
            // l_ConnAddr
            // 
            resources.ApplyResources(this.l_ConnAddr, "l_ConnAddr");
            this.l_ConnAddr.Name = "l_ConnAddr";
            // 
            // cb_ConnAddr
            // 
            this.cb_ConnAddr.FormattingEnabled = true;
            resources.ApplyResources(this.cb_ConnAddr, "cb_ConnAddr");
            this.cb_ConnAddr.Name = "cb_ConnAddr";
            this.cb_ConnAddr.TextChanged += new System.EventHandler(this.cb_ConnAddr_TextChanged);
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
            // rb_modbustcp
            // 
            resources.ApplyResources(this.rb_modbustcp, "rb_modbustcp");
            this.rb_modbustcp.Checked = true;
            this.rb_modbustcp.Name = "rb_modbustcp";
            this.rb_modbustcp.TabStop = true;
            this.rb_modbustcp.UseVisualStyleBackColor = true;
            // 
            // l_BaudPort
            // 
            resources.ApplyResources(this.l_BaudPort, "l_BaudPort");
            this.l_BaudPort.Name = "l_BaudPort";
            // 
            // cb_BaudPort
            // 
            this.cb_BaudPort.FormattingEnabled = true;
            this.cb_BaudPort.Items.AddRange(new object[] {
            resources.GetString("cb_BaudPort.Items")});
            resources.ApplyResources(this.cb_BaudPort, "cb_BaudPort");
            this.cb_BaudPort.Name = "cb_BaudPort";
            // 
            // rb_modbusrtu
            // 
            resources.ApplyResources(this.rb_modbusrtu, "rb_modbusrtu");
            this.rb_modbusrtu.Name = "rb_modbusrtu";
            this.rb_modbusrtu.UseVisualStyleBackColor = true;
            // 
            // l_deviceID
            // 
            resources.ApplyResources(this.l_deviceID, "l_deviceID");
            this.l_deviceID.Name = "l_deviceID";
            // 
            // tb_deviceID
            // 
            resources.ApplyResources(this.tb_deviceID, "tb_deviceID");
            this.tb_deviceID.Name = "tb_deviceID";
            // 
            // RfidTest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gb_RfidOper);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gb_connection);
            this.Name = "RfidTest";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RfidTest_FormClosing);
            this.gb_RfidOper.ResumeLayout(false);
            this.gb_test_result.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_test_result)).EndInit();
            this.cms_clr.ResumeLayout(false);
            this.gb_read_set.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.gb_connection.ResumeLayout(false);
            this.tlp_ConnectionCondition.ResumeLayout(false);
            this.tlp_ConnectionCondition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_UpdateCom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label l_ConnAddr;
       
        private System.Windows.Forms.Button b_Connect;
        private System.Windows.Forms.PictureBox pb_UpdateCom;
        private System.Windows.Forms.Label l_BaudPort;
        private System.Windows.Forms.ComboBox cb_BaudPort;
        private System.Windows.Forms.ComboBox cb_ConnAddr;
        private System.Windows.Forms.GroupBox gb_RfidOper;

        private System.Windows.Forms.ToolStripStatusLabel tssl_Stat;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TableLayoutPanel tlp_ConnectionCondition;
        private System.Windows.Forms.GroupBox gb_connection;
        private System.Windows.Forms.GroupBox gb_read_set;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_test_cnt;
        private System.Windows.Forms.CheckBox cb_datacheck;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tb_number;
        private System.Windows.Forms.TextBox tb_test_interval;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cb_read_mem;
        private System.Windows.Forms.TextBox tb_startAddr;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox cb_read_uid;
        private System.Windows.Forms.CheckBox cb_write_mem;
        private System.Windows.Forms.Button b_test;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gb_test_result;
        private System.Windows.Forms.DataGridView dgv_test_result;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Func;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_Data;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_agvT;
        private System.Windows.Forms.ContextMenuStrip cms_clr;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.RadioButton rb_modbustcp;
        private System.Windows.Forms.RadioButton rb_modbusrtu;
        private System.Windows.Forms.Label l_deviceID;
        private System.Windows.Forms.TextBox tb_deviceID;
    }
}
