namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    partial class PageSollevanConnect
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Controls.BarPanel Panel { get; } = PageManager.CreateBarPanel("source", "SOURCE_MACHINE_BAR");
        private Zaltavex.ExchangeMigratorDefs.Utils.AsyncOperationBase m_verifySettings;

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
            this.GbSollevanConnect = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ChbImapAlwaysTrust = new System.Windows.Forms.CheckBox();
            this.ChbImapUseTls = new System.Windows.Forms.CheckBox();
            this.NudImapPort = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.ChbTrustAdminCert = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lImapAccess = new System.Windows.Forms.Label();
            this.lAdminApiDetails = new System.Windows.Forms.Label();
            this.BtnTestImapConnection = new System.Windows.Forms.Button();
            this.lConnectPassword = new System.Windows.Forms.Label();
            this.lImapPassword = new System.Windows.Forms.Label();
            this.lConnectUsername = new System.Windows.Forms.Label();
            this.TbImapMasterPassword = new System.Windows.Forms.TextBox();
            this.BtnTestSollevan = new System.Windows.Forms.Button();
            this.TbSollevanPassword = new System.Windows.Forms.TextBox();
            this.TbSollevanUsername = new System.Windows.Forms.TextBox();
            this.TbSollevanHost = new System.Windows.Forms.TextBox();
            this.lConnectHostname = new System.Windows.Forms.Label();
            this.gbPublicFolders = new System.Windows.Forms.GroupBox();
            this.CbPublicFolders = new System.Windows.Forms.CheckBox();
            this.gbLdap = new System.Windows.Forms.GroupBox();
            this.CbLdapDisable = new System.Windows.Forms.CheckBox();
            this.TableLayoutPanel.SuspendLayout();
            this.GbSollevanConnect.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NudImapPort)).BeginInit();
            this.gbPublicFolders.SuspendLayout();
            this.gbLdap.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanel
            // 
            this.TableLayoutPanel.ColumnCount = 1;
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanel.Controls.Add(this.lTitle, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.GbSollevanConnect, 0, 1);
            this.TableLayoutPanel.Controls.Add(this.gbPublicFolders, 0, 2);
            this.TableLayoutPanel.Controls.Add(this.gbLdap, 0, 3);
            this.TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 4;
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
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
            this.lTitle.Text = "Please, specify required information for connection to Sollevan Connect administrati" +
    "on interface and to embdedded IMAP server";
            // 
            // GbSollevanConnect
            // 
            this.GbSollevanConnect.Controls.Add(this.tableLayoutPanel1);
            this.GbSollevanConnect.Controls.Add(this.label2);
            this.GbSollevanConnect.Controls.Add(this.ChbTrustAdminCert);
            this.GbSollevanConnect.Controls.Add(this.label1);
            this.GbSollevanConnect.Controls.Add(this.lImapAccess);
            this.GbSollevanConnect.Controls.Add(this.lAdminApiDetails);
            this.GbSollevanConnect.Controls.Add(this.BtnTestImapConnection);
            this.GbSollevanConnect.Controls.Add(this.lConnectPassword);
            this.GbSollevanConnect.Controls.Add(this.lImapPassword);
            this.GbSollevanConnect.Controls.Add(this.lConnectUsername);
            this.GbSollevanConnect.Controls.Add(this.TbImapMasterPassword);
            this.GbSollevanConnect.Controls.Add(this.BtnTestSollevan);
            this.GbSollevanConnect.Controls.Add(this.TbSollevanPassword);
            this.GbSollevanConnect.Controls.Add(this.TbSollevanUsername);
            this.GbSollevanConnect.Controls.Add(this.TbSollevanHost);
            this.GbSollevanConnect.Controls.Add(this.lConnectHostname);
            this.GbSollevanConnect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GbSollevanConnect.Location = new System.Drawing.Point(3, 53);
            this.GbSollevanConnect.Name = "GbSollevanConnect";
            this.GbSollevanConnect.Size = new System.Drawing.Size(678, 294);
            this.GbSollevanConnect.TabIndex = 1;
            this.GbSollevanConnect.TabStop = false;
            this.GbSollevanConnect.Text = "Sollevan® Connect Settings";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.ChbImapAlwaysTrust, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ChbImapUseTls, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.NudImapPort, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(207, 201);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(465, 25);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // ChbImapAlwaysTrust
            // 
            this.ChbImapAlwaysTrust.AutoSize = true;
            this.ChbImapAlwaysTrust.Checked = true;
            this.ChbImapAlwaysTrust.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbImapAlwaysTrust.Enabled = false;
            this.ChbImapAlwaysTrust.Location = new System.Drawing.Point(313, 3);
            this.ChbImapAlwaysTrust.Name = "ChbImapAlwaysTrust";
            this.ChbImapAlwaysTrust.Size = new System.Drawing.Size(100, 17);
            this.ChbImapAlwaysTrust.TabIndex = 0;
            this.ChbImapAlwaysTrust.Text = "Trust Certificate";
            this.ChbImapAlwaysTrust.UseVisualStyleBackColor = true;
            // 
            // ChbImapUseTls
            // 
            this.ChbImapUseTls.AutoSize = true;
            this.ChbImapUseTls.Checked = true;
            this.ChbImapUseTls.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbImapUseTls.Location = new System.Drawing.Point(158, 3);
            this.ChbImapUseTls.Name = "ChbImapUseTls";
            this.ChbImapUseTls.Size = new System.Drawing.Size(62, 17);
            this.ChbImapUseTls.TabIndex = 2;
            this.ChbImapUseTls.Text = "Use Tls";
            this.ChbImapUseTls.UseVisualStyleBackColor = true;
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
            this.NudImapPort.TabIndex = 1;
            this.NudImapPort.Value = new decimal(new int[] {
            993,
            0,
            0,
            0});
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
            // ChbTrustAdminCert
            // 
            this.ChbTrustAdminCert.AutoSize = true;
            this.ChbTrustAdminCert.Checked = true;
            this.ChbTrustAdminCert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbTrustAdminCert.Location = new System.Drawing.Point(207, 70);
            this.ChbTrustAdminCert.Name = "ChbTrustAdminCert";
            this.ChbTrustAdminCert.Size = new System.Drawing.Size(100, 17);
            this.ChbTrustAdminCert.TabIndex = 4;
            this.ChbTrustAdminCert.Text = "Trust Certificate";
            this.ChbTrustAdminCert.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Connection settings:";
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
            // lAdminApiDetails
            // 
            this.lAdminApiDetails.AutoSize = true;
            this.lAdminApiDetails.Location = new System.Drawing.Point(6, 47);
            this.lAdminApiDetails.Name = "lAdminApiDetails";
            this.lAdminApiDetails.Size = new System.Drawing.Size(116, 13);
            this.lAdminApiDetails.TabIndex = 2;
            this.lAdminApiDetails.Text = "Administration Settings:";
            // 
            // BtnTestImapConnection
            // 
            this.BtnTestImapConnection.Location = new System.Drawing.Point(518, 258);
            this.BtnTestImapConnection.Name = "BtnTestImapConnection";
            this.BtnTestImapConnection.Size = new System.Drawing.Size(154, 23);
            this.BtnTestImapConnection.TabIndex = 15;
            this.BtnTestImapConnection.Text = "Test Connection ...";
            this.BtnTestImapConnection.UseVisualStyleBackColor = true;
            this.BtnTestImapConnection.Click += new System.EventHandler(this.BtnTestImapConnection_Click);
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
            // lImapPassword
            // 
            this.lImapPassword.AutoSize = true;
            this.lImapPassword.Location = new System.Drawing.Point(6, 235);
            this.lImapPassword.Name = "lImapPassword";
            this.lImapPassword.Size = new System.Drawing.Size(162, 13);
            this.lImapPassword.TabIndex = 13;
            this.lImapPassword.Text = "Master Authentication Password:";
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
            // TbImapMasterPassword
            // 
            this.TbImapMasterPassword.Location = new System.Drawing.Point(207, 232);
            this.TbImapMasterPassword.Name = "TbImapMasterPassword";
            this.TbImapMasterPassword.Size = new System.Drawing.Size(465, 20);
            this.TbImapMasterPassword.TabIndex = 14;
            this.TbImapMasterPassword.UseSystemPasswordChar = true;
            // 
            // BtnTestSollevan
            // 
            this.BtnTestSollevan.Location = new System.Drawing.Point(518, 145);
            this.BtnTestSollevan.Name = "BtnTestSollevan";
            this.BtnTestSollevan.Size = new System.Drawing.Size(154, 23);
            this.BtnTestSollevan.TabIndex = 9;
            this.BtnTestSollevan.Text = "Test Connection ...";
            this.BtnTestSollevan.UseVisualStyleBackColor = true;
            this.BtnTestSollevan.Click += new System.EventHandler(this.BtnTestSollevan_Click);
            // 
            // TbSollevanPassword
            // 
            this.TbSollevanPassword.Location = new System.Drawing.Point(207, 119);
            this.TbSollevanPassword.Name = "TbSollevanPassword";
            this.TbSollevanPassword.Size = new System.Drawing.Size(465, 20);
            this.TbSollevanPassword.TabIndex = 8;
            this.TbSollevanPassword.UseSystemPasswordChar = true;
            // 
            // TbSollevanUsername
            // 
            this.TbSollevanUsername.Location = new System.Drawing.Point(207, 92);
            this.TbSollevanUsername.Name = "TbSollevanUsername";
            this.TbSollevanUsername.Size = new System.Drawing.Size(465, 20);
            this.TbSollevanUsername.TabIndex = 6;
            // 
            // TbSollevanHost
            // 
            this.TbSollevanHost.Location = new System.Drawing.Point(207, 19);
            this.TbSollevanHost.Name = "TbSollevanHost";
            this.TbSollevanHost.Size = new System.Drawing.Size(465, 20);
            this.TbSollevanHost.TabIndex = 1;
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
            // gbPublicFolders
            // 
            this.gbPublicFolders.Controls.Add(this.CbPublicFolders);
            this.gbPublicFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPublicFolders.Location = new System.Drawing.Point(3, 353);
            this.gbPublicFolders.Name = "gbPublicFolders";
            this.gbPublicFolders.Size = new System.Drawing.Size(678, 54);
            this.gbPublicFolders.TabIndex = 2;
            this.gbPublicFolders.TabStop = false;
            this.gbPublicFolders.Text = "Public Folders Settings";
            // 
            // CbPublicFolders
            // 
            this.CbPublicFolders.AutoSize = true;
            this.CbPublicFolders.Location = new System.Drawing.Point(7, 20);
            this.CbPublicFolders.Name = "CbPublicFolders";
            this.CbPublicFolders.Size = new System.Drawing.Size(130, 17);
            this.CbPublicFolders.TabIndex = 0;
            this.CbPublicFolders.Text = "Migrate Public Folders";
            this.CbPublicFolders.UseVisualStyleBackColor = true;
            // 
            // gbLdap
            // 
            this.gbLdap.Controls.Add(this.CbLdapDisable);
            this.gbLdap.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbLdap.Location = new System.Drawing.Point(3, 413);
            this.gbLdap.Name = "gbLdap";
            this.gbLdap.Size = new System.Drawing.Size(678, 59);
            this.gbLdap.TabIndex = 3;
            this.gbLdap.TabStop = false;
            this.gbLdap.Text = "LDAP Settings";
            // 
            // CbLdapDisable
            // 
            this.CbLdapDisable.AutoSize = true;
            this.CbLdapDisable.Location = new System.Drawing.Point(7, 19);
            this.CbLdapDisable.Name = "CbLdapDisable";
            this.CbLdapDisable.Size = new System.Drawing.Size(131, 17);
            this.CbLdapDisable.TabIndex = 0;
            this.CbLdapDisable.Text = "Disable LDAP settings";
            this.CbLdapDisable.UseVisualStyleBackColor = true;
            // 
            // PageSollevanConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TableLayoutPanel);
            this.Name = "PageSollevanConnect";
            this.Size = new System.Drawing.Size(684, 527);
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.GbSollevanConnect.ResumeLayout(false);
            this.GbSollevanConnect.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NudImapPort)).EndInit();
            this.gbPublicFolders.ResumeLayout(false);
            this.gbPublicFolders.PerformLayout();
            this.gbLdap.ResumeLayout(false);
            this.gbLdap.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.GroupBox GbSollevanConnect;
        private System.Windows.Forms.Label lConnectHostname;
        private System.Windows.Forms.TextBox TbSollevanUsername;
        private System.Windows.Forms.TextBox TbSollevanHost;
        private System.Windows.Forms.Button BtnTestSollevan;
        private System.Windows.Forms.TextBox TbSollevanPassword;
        private System.Windows.Forms.Label lConnectPassword;
        private System.Windows.Forms.Label lConnectUsername;
        private System.Windows.Forms.Button BtnTestImapConnection;
        private System.Windows.Forms.Label lImapPassword;
        private System.Windows.Forms.TextBox TbImapMasterPassword;
        private System.Windows.Forms.Label lImapAccess;
        private System.Windows.Forms.Label lAdminApiDetails;
        private System.Windows.Forms.GroupBox gbPublicFolders;
        private System.Windows.Forms.CheckBox CbPublicFolders;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ChbTrustAdminCert;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox ChbImapAlwaysTrust;
        private System.Windows.Forms.CheckBox ChbImapUseTls;
        private System.Windows.Forms.NumericUpDown NudImapPort;
        private System.Windows.Forms.GroupBox gbLdap;
        private System.Windows.Forms.CheckBox CbLdapDisable;
    }
}
