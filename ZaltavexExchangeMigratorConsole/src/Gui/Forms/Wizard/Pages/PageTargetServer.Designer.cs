namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    partial class PageTargetServer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Controls.BarPanel Panel { get; } = PageManager.CreateBarPanel("target", "TARGET_MACHINE_BAR");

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lTitle = new System.Windows.Forms.Label();
            this.GbZaltavexServer = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ChbTrustAdminCert = new System.Windows.Forms.CheckBox();
            this.ChbHttpUseTls = new System.Windows.Forms.CheckBox();
            this.NudHttpPort = new System.Windows.Forms.NumericUpDown();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.ChbImapAlwaysTrust = new System.Windows.Forms.CheckBox();
            this.ChbImapUseTls = new System.Windows.Forms.CheckBox();
            this.NudImapPort = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lImapAccess = new System.Windows.Forms.Label();
            this.lAdminApiDetails = new System.Windows.Forms.Label();
            this.lConnectHostname = new System.Windows.Forms.Label();
            this.lConnectUsername = new System.Windows.Forms.Label();
            this.lConnectPassword = new System.Windows.Forms.Label();
            this.TbZaltavexHost = new System.Windows.Forms.TextBox();
            this.TbZaltavexUsername = new System.Windows.Forms.TextBox();
            this.TbZaltavexPassword = new System.Windows.Forms.TextBox();
            this.BtnTestZaltavex = new System.Windows.Forms.Button();
            this.TableLayoutPanel.SuspendLayout();
            this.GbZaltavexServer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NudHttpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NudImapPort)).BeginInit();
            this.SuspendLayout();
            // 
            // TableLayoutPanel
            // 
            this.TableLayoutPanel.ColumnCount = 1;
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanel.Controls.Add(this.lTitle, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.GbZaltavexServer, 0, 1);
            this.TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 3;
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.Size = new System.Drawing.Size(684, 527);
            this.TableLayoutPanel.TabIndex = 0;
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.Location = new System.Drawing.Point(3, 0);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(590, 13);
            this.lTitle.TabIndex = 0;
            this.lTitle.Text = "Please, specify required information for connection to the target ZaltaVex server administration interfa" +
    "ce and to its IMAP server";
            // 
            // GbZaltavexServer
            // 
            this.GbZaltavexServer.Controls.Add(this.tableLayoutPanel2);
            this.GbZaltavexServer.Controls.Add(this.label2);
            this.GbZaltavexServer.Controls.Add(this.lImapAccess);
            this.GbZaltavexServer.Controls.Add(this.BtnTestZaltavex);
            this.GbZaltavexServer.Controls.Add(this.TbZaltavexPassword);
            this.GbZaltavexServer.Controls.Add(this.lConnectPassword);
            this.GbZaltavexServer.Controls.Add(this.TbZaltavexUsername);
            this.GbZaltavexServer.Controls.Add(this.lConnectUsername);
            this.GbZaltavexServer.Controls.Add(this.tableLayoutPanel1);
            this.GbZaltavexServer.Controls.Add(this.label1);
            this.GbZaltavexServer.Controls.Add(this.lAdminApiDetails);
            this.GbZaltavexServer.Controls.Add(this.TbZaltavexHost);
            this.GbZaltavexServer.Controls.Add(this.lConnectHostname);
            this.GbZaltavexServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GbZaltavexServer.Location = new System.Drawing.Point(3, 53);
            this.GbZaltavexServer.Name = "GbZaltavexServer";
            this.GbZaltavexServer.Size = new System.Drawing.Size(678, 294);
            this.GbZaltavexServer.TabIndex = 1;
            this.GbZaltavexServer.TabStop = false;
            this.GbZaltavexServer.Text = "ZaltaVex Server Settings";
            // 
            // lConnectHostname
            // 
            this.lConnectHostname.AutoSize = true;
            this.lConnectHostname.Location = new System.Drawing.Point(6, 22);
            this.lConnectHostname.Name = "lConnectHostname";
            this.lConnectHostname.Size = new System.Drawing.Size(32, 13);
            this.lConnectHostname.TabIndex = 0;
            this.lConnectHostname.Text = "Host:";
            // 
            // TbZaltavexHost
            // 
            this.TbZaltavexHost.Location = new System.Drawing.Point(207, 19);
            this.TbZaltavexHost.Name = "TbZaltavexHost";
            this.TbZaltavexHost.Size = new System.Drawing.Size(465, 20);
            this.TbZaltavexHost.TabIndex = 1;
            // 
            // lAdminApiDetails
            // 
            this.lAdminApiDetails.AutoSize = true;
            this.lAdminApiDetails.Location = new System.Drawing.Point(6, 47);
            this.lAdminApiDetails.Name = "lAdminApiDetails";
            this.lAdminApiDetails.Size = new System.Drawing.Size(116, 13);
            this.lAdminApiDetails.TabIndex = 2;
            this.lAdminApiDetails.Text = "Administration Settings:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "HTTP Port And Security Settings:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.NudHttpPort, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ChbHttpUseTls, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ChbTrustAdminCert, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(207, 66);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(465, 25);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // NudHttpPort
            // 
            this.NudHttpPort.Location = new System.Drawing.Point(3, 3);
            this.NudHttpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.NudHttpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NudHttpPort.Name = "NudHttpPort";
            this.NudHttpPort.Size = new System.Drawing.Size(100, 20);
            this.NudHttpPort.TabIndex = 0;
            this.NudHttpPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // ChbHttpUseTls
            // 
            this.ChbHttpUseTls.AutoSize = true;
            this.ChbHttpUseTls.Location = new System.Drawing.Point(158, 3);
            this.ChbHttpUseTls.Name = "ChbHttpUseTls";
            this.ChbHttpUseTls.Size = new System.Drawing.Size(62, 17);
            this.ChbHttpUseTls.TabIndex = 1;
            this.ChbHttpUseTls.Text = "Use Tls";
            this.ChbHttpUseTls.UseVisualStyleBackColor = true;
            // 
            // ChbTrustAdminCert
            // 
            this.ChbTrustAdminCert.AutoSize = true;
            this.ChbTrustAdminCert.Location = new System.Drawing.Point(313, 3);
            this.ChbTrustAdminCert.Name = "ChbTrustAdminCert";
            this.ChbTrustAdminCert.Size = new System.Drawing.Size(100, 17);
            this.ChbTrustAdminCert.TabIndex = 2;
            this.ChbTrustAdminCert.Text = "Trust Certificate";
            this.ChbTrustAdminCert.UseVisualStyleBackColor = true;
            // 
            // lConnectUsername
            // 
            this.lConnectUsername.AutoSize = true;
            this.lConnectUsername.Location = new System.Drawing.Point(6, 95);
            this.lConnectUsername.Name = "lConnectUsername";
            this.lConnectUsername.Size = new System.Drawing.Size(58, 13);
            this.lConnectUsername.TabIndex = 5;
            this.lConnectUsername.Text = "Username:";
            // 
            // TbZaltavexUsername
            // 
            this.TbZaltavexUsername.Location = new System.Drawing.Point(207, 92);
            this.TbZaltavexUsername.Name = "TbZaltavexUsername";
            this.TbZaltavexUsername.Size = new System.Drawing.Size(465, 20);
            this.TbZaltavexUsername.TabIndex = 6;
            // 
            // lConnectPassword
            // 
            this.lConnectPassword.AutoSize = true;
            this.lConnectPassword.Location = new System.Drawing.Point(6, 122);
            this.lConnectPassword.Name = "lConnectPassword";
            this.lConnectPassword.Size = new System.Drawing.Size(56, 13);
            this.lConnectPassword.TabIndex = 7;
            this.lConnectPassword.Text = "Password:";
            // 
            // TbZaltavexPassword
            // 
            this.TbZaltavexPassword.Location = new System.Drawing.Point(207, 119);
            this.TbZaltavexPassword.Name = "TbZaltavexPassword";
            this.TbZaltavexPassword.Size = new System.Drawing.Size(465, 20);
            this.TbZaltavexPassword.TabIndex = 8;
            this.TbZaltavexPassword.UseSystemPasswordChar = true;
            // 
            // BtnTestZaltavex
            // 
            this.BtnTestZaltavex.Location = new System.Drawing.Point(518, 145);
            this.BtnTestZaltavex.Name = "BtnTestZaltavex";
            this.BtnTestZaltavex.Size = new System.Drawing.Size(154, 23);
            this.BtnTestZaltavex.TabIndex = 9;
            this.BtnTestZaltavex.Text = "Test Connection ...";
            this.BtnTestZaltavex.UseVisualStyleBackColor = true;
            this.BtnTestZaltavex.Click += new System.EventHandler(this.BtnTestZaltavex_Click);
            // 
            // lImapAccess
            // 
            this.lImapAccess.AutoSize = true;
            this.lImapAccess.Location = new System.Drawing.Point(6, 178);
            this.lImapAccess.Name = "lImapAccess";
            this.lImapAccess.Size = new System.Drawing.Size(77, 13);
            this.lImapAccess.TabIndex = 10;
            this.lImapAccess.Text = "IMAP Settings:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 206);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Port And Security Settings:";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.Controls.Add(this.NudImapPort, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ChbImapUseTls, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.ChbImapAlwaysTrust, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(207, 201);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(465, 25);
            this.tableLayoutPanel2.TabIndex = 12;
            // 
            // NudImapPort
            // 
            this.NudImapPort.Location = new System.Drawing.Point(3, 3);
            this.NudImapPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.NudImapPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NudImapPort.Name = "NudImapPort";
            this.NudImapPort.Size = new System.Drawing.Size(100, 20);
            this.NudImapPort.TabIndex = 0;
            this.NudImapPort.Value = new decimal(new int[] {
            143,
            0,
            0,
            0});
            // 
            // ChbImapUseTls
            // 
            this.ChbImapUseTls.AutoSize = true;
            this.ChbImapUseTls.Location = new System.Drawing.Point(158, 3);
            this.ChbImapUseTls.Name = "ChbImapUseTls";
            this.ChbImapUseTls.Size = new System.Drawing.Size(62, 17);
            this.ChbImapUseTls.TabIndex = 1;
            this.ChbImapUseTls.Text = "Use Tls";
            this.ChbImapUseTls.UseVisualStyleBackColor = true;
            // 
            // ChbImapAlwaysTrust
            // 
            this.ChbImapAlwaysTrust.AutoSize = true;
            this.ChbImapAlwaysTrust.Location = new System.Drawing.Point(313, 3);
            this.ChbImapAlwaysTrust.Name = "ChbImapAlwaysTrust";
            this.ChbImapAlwaysTrust.Size = new System.Drawing.Size(100, 17);
            this.ChbImapAlwaysTrust.TabIndex = 2;
            this.ChbImapAlwaysTrust.Text = "Trust Certificate";
            this.ChbImapAlwaysTrust.UseVisualStyleBackColor = true;
            // 
            // PageTargetServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TableLayoutPanel);
            this.Name = "PageTargetServer";
            this.Size = new System.Drawing.Size(684, 527);
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.GbZaltavexServer.ResumeLayout(false);
            this.GbZaltavexServer.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NudHttpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NudImapPort)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.GroupBox GbZaltavexServer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox ChbTrustAdminCert;
        private System.Windows.Forms.CheckBox ChbHttpUseTls;
        private System.Windows.Forms.NumericUpDown NudHttpPort;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.CheckBox ChbImapAlwaysTrust;
        private System.Windows.Forms.CheckBox ChbImapUseTls;
        private System.Windows.Forms.NumericUpDown NudImapPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lImapAccess;
        private System.Windows.Forms.Label lAdminApiDetails;
        private System.Windows.Forms.Label lConnectHostname;
        private System.Windows.Forms.Label lConnectUsername;
        private System.Windows.Forms.Label lConnectPassword;
        private System.Windows.Forms.TextBox TbZaltavexHost;
        private System.Windows.Forms.TextBox TbZaltavexUsername;
        private System.Windows.Forms.TextBox TbZaltavexPassword;
        private System.Windows.Forms.Button BtnTestZaltavex;
    }
}
