namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages
{
    partial class PageInitialInfo
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbInitialInfoCaption;
        private System.Windows.Forms.GroupBox gbMigrationType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lbMigrationWarning;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TextBox TbPath;
        private System.Windows.Forms.Button BtnMigrationPath;
        private System.Windows.Forms.Label lbMigrationInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label lbLogLevel;
        private System.Windows.Forms.Label LblLogLocation;
        private System.Windows.Forms.ComboBox CbLogLevel;
        private System.Windows.Forms.Button BtnLogLocationSelect;
        private System.Windows.Forms.TextBox TbLogsFolder;
        private System.Windows.Forms.GroupBox GbConfigurationNeeded;
        private System.Windows.Forms.Button BtnConfigure;
        private System.Windows.Forms.Label LblConfiguration;
        private System.Windows.Forms.PictureBox AsteriskBox;
        private System.Windows.Forms.GroupBox GbInstallVCRuntime;
        private System.Windows.Forms.Button BtnInstallVCRuntime;
        private System.Windows.Forms.Label LblInstallVCRuntime;
        private System.Windows.Forms.PictureBox VCRPicture;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbMigrationType = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lbMigrationWarning = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.TbPath = new System.Windows.Forms.TextBox();
            this.BtnMigrationPath = new System.Windows.Forms.Button();
            this.lbMigrationInfo = new System.Windows.Forms.Label();
            this.lbInitialInfoCaption = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.TbLogsFolder = new System.Windows.Forms.TextBox();
            this.CbLogLevel = new System.Windows.Forms.ComboBox();
            this.LblLogLocation = new System.Windows.Forms.Label();
            this.lbLogLevel = new System.Windows.Forms.Label();
            this.BtnLogLocationSelect = new System.Windows.Forms.Button();
            this.GbConfigurationNeeded = new System.Windows.Forms.GroupBox();
            this.AsteriskBox = new System.Windows.Forms.PictureBox();
            this.BtnConfigure = new System.Windows.Forms.Button();
            this.LblConfiguration = new System.Windows.Forms.Label();
            this.GbInstallVCRuntime = new System.Windows.Forms.GroupBox();
            this.VCRPicture = new System.Windows.Forms.PictureBox();
            this.LblInstallVCRuntime = new System.Windows.Forms.Label();
            this.BtnInstallVCRuntime = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbMigrationType.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.GbConfigurationNeeded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AsteriskBox)).BeginInit();
            this.GbInstallVCRuntime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VCRPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gbMigrationType, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbInitialInfoCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.GbConfigurationNeeded, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.GbInstallVCRuntime, 0, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gbMigrationType
            // 
            this.gbMigrationType.Controls.Add(this.tableLayoutPanel2);
            this.gbMigrationType.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMigrationType.Location = new System.Drawing.Point(3, 53);
            this.gbMigrationType.Name = "gbMigrationType";
            this.gbMigrationType.Size = new System.Drawing.Size(678, 144);
            this.gbMigrationType.TabIndex = 2;
            this.gbMigrationType.TabStop = false;
            this.gbMigrationType.Text = "gbMigrationType";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lbMigrationWarning, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lbMigrationInfo, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(672, 125);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // lbMigrationWarning
            // 
            this.lbMigrationWarning.AutoSize = true;
            this.lbMigrationWarning.Location = new System.Drawing.Point(3, 105);
            this.lbMigrationWarning.Margin = new System.Windows.Forms.Padding(3);
            this.lbMigrationWarning.Name = "lbMigrationWarning";
            this.lbMigrationWarning.Size = new System.Drawing.Size(98, 13);
            this.lbMigrationWarning.TabIndex = 6;
            this.lbMigrationWarning.Text = "lbMigrationWarning";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.Controls.Add(this.TbPath, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.BtnMigrationPath, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 76);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(672, 26);
            this.tableLayoutPanel3.TabIndex = 5;
            // 
            // TbPath
            // 
            this.TbPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.TbPath.Location = new System.Drawing.Point(3, 3);
            this.TbPath.Name = "TbPath";
            this.TbPath.Size = new System.Drawing.Size(636, 20);
            this.TbPath.TabIndex = 0;
            // 
            // BtnMigrationPath
            // 
            this.BtnMigrationPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BtnMigrationPath.Location = new System.Drawing.Point(645, 3);
            this.BtnMigrationPath.Name = "BtnMigrationPath";
            this.BtnMigrationPath.Size = new System.Drawing.Size(24, 20);
            this.BtnMigrationPath.TabIndex = 1;
            this.BtnMigrationPath.Text = "...";
            this.BtnMigrationPath.UseVisualStyleBackColor = true;
            this.BtnMigrationPath.Click += new System.EventHandler(this.BtnMigrationPath_Click);
            // 
            // lbMigrationInfo
            // 
            this.lbMigrationInfo.AutoSize = true;
            this.lbMigrationInfo.Location = new System.Drawing.Point(3, 3);
            this.lbMigrationInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lbMigrationInfo.Name = "lbMigrationInfo";
            this.lbMigrationInfo.Size = new System.Drawing.Size(76, 13);
            this.lbMigrationInfo.TabIndex = 3;
            this.lbMigrationInfo.Text = "lbMigrationInfo";
            // 
            // lbInitialInfoCaption
            // 
            this.lbInitialInfoCaption.AutoSize = true;
            this.lbInitialInfoCaption.Location = new System.Drawing.Point(3, 3);
            this.lbInitialInfoCaption.Margin = new System.Windows.Forms.Padding(3);
            this.lbInitialInfoCaption.Name = "lbInitialInfoCaption";
            this.lbInitialInfoCaption.Size = new System.Drawing.Size(93, 13);
            this.lbInitialInfoCaption.TabIndex = 1;
            this.lbInitialInfoCaption.Text = "lbInitialInfoCaption";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel4);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(678, 74);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Log Settings";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel4.Controls.Add(this.TbLogsFolder, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.CbLogLevel, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.LblLogLocation, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.lbLogLevel, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.BtnLogLocationSelect, 2, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(672, 55);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // TbLogsFolder
            // 
            this.TbLogsFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TbLogsFolder.Location = new System.Drawing.Point(99, 3);
            this.TbLogsFolder.Name = "TbLogsFolder";
            this.TbLogsFolder.Size = new System.Drawing.Size(538, 20);
            this.TbLogsFolder.TabIndex = 21;
            // 
            // CbLogLevel
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.CbLogLevel, 2);
            this.CbLogLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbLogLevel.FormattingEnabled = true;
            this.CbLogLevel.Location = new System.Drawing.Point(99, 30);
            this.CbLogLevel.Name = "CbLogLevel";
            this.CbLogLevel.Size = new System.Drawing.Size(570, 21);
            this.CbLogLevel.TabIndex = 17;
            // 
            // LblLogLocation
            // 
            this.LblLogLocation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.LblLogLocation.AutoSize = true;
            this.LblLogLocation.Location = new System.Drawing.Point(3, 7);
            this.LblLogLocation.Name = "LblLogLocation";
            this.LblLogLocation.Size = new System.Drawing.Size(86, 13);
            this.LblLogLocation.TabIndex = 16;
            this.LblLogLocation.Text = "Main Log Folder:";
            // 
            // lbLogLevel
            // 
            this.lbLogLevel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbLogLevel.AutoSize = true;
            this.lbLogLevel.Location = new System.Drawing.Point(3, 34);
            this.lbLogLevel.Margin = new System.Windows.Forms.Padding(3);
            this.lbLogLevel.Name = "lbLogLevel";
            this.lbLogLevel.Size = new System.Drawing.Size(57, 13);
            this.lbLogLevel.TabIndex = 13;
            this.lbLogLevel.Text = "Log Level:";
            // 
            // BtnLogLocationSelect
            // 
            this.BtnLogLocationSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BtnLogLocationSelect.Location = new System.Drawing.Point(643, 3);
            this.BtnLogLocationSelect.Name = "BtnLogLocationSelect";
            this.BtnLogLocationSelect.Size = new System.Drawing.Size(26, 21);
            this.BtnLogLocationSelect.TabIndex = 19;
            this.BtnLogLocationSelect.Text = "...";
            this.BtnLogLocationSelect.UseVisualStyleBackColor = true;
            this.BtnLogLocationSelect.Click += new System.EventHandler(this.BtnLogLocationSelect_Click);
            // 
            // GbConfigurationNeeded
            // 
            this.GbConfigurationNeeded.Controls.Add(this.AsteriskBox);
            this.GbConfigurationNeeded.Controls.Add(this.BtnConfigure);
            this.GbConfigurationNeeded.Controls.Add(this.LblConfiguration);
            this.GbConfigurationNeeded.Dock = System.Windows.Forms.DockStyle.Top;
            this.GbConfigurationNeeded.Location = new System.Drawing.Point(3, 283);
            this.GbConfigurationNeeded.Name = "GbConfigurationNeeded";
            this.GbConfigurationNeeded.Size = new System.Drawing.Size(678, 44);
            this.GbConfigurationNeeded.TabIndex = 4;
            this.GbConfigurationNeeded.TabStop = false;
            this.GbConfigurationNeeded.Text = "System Configuration";
            this.GbConfigurationNeeded.Visible = false;
            // 
            // AsteriskBox
            // 
            this.AsteriskBox.Location = new System.Drawing.Point(6, 15);
            this.AsteriskBox.Name = "AsteriskBox";
            this.AsteriskBox.Size = new System.Drawing.Size(24, 24);
            this.AsteriskBox.TabIndex = 2;
            this.AsteriskBox.TabStop = false;
            // 
            // BtnConfigure
            // 
            this.BtnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnConfigure.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnConfigure.Location = new System.Drawing.Point(535, 16);
            this.BtnConfigure.Name = "BtnConfigure";
            this.BtnConfigure.Size = new System.Drawing.Size(137, 23);
            this.BtnConfigure.TabIndex = 1;
            this.BtnConfigure.Text = "Configure && Restart ...";
            this.BtnConfigure.UseVisualStyleBackColor = true;
            this.BtnConfigure.Click += new System.EventHandler(this.BtnConfigure_Click);
            // 
            // LblConfiguration
            // 
            this.LblConfiguration.AutoSize = true;
            this.LblConfiguration.Location = new System.Drawing.Point(36, 21);
            this.LblConfiguration.Name = "LblConfiguration";
            this.LblConfiguration.Size = new System.Drawing.Size(378, 13);
            this.LblConfiguration.TabIndex = 0;
            this.LblConfiguration.Text = "Migrator tool needs to register RCP Wrapper COM library in order to continue ...";
            // 
            // GbInstallVCRuntime
            // 
            this.GbInstallVCRuntime.Controls.Add(this.BtnInstallVCRuntime);
            this.GbInstallVCRuntime.Controls.Add(this.LblInstallVCRuntime);
            this.GbInstallVCRuntime.Controls.Add(this.VCRPicture);
            this.GbInstallVCRuntime.Dock = System.Windows.Forms.DockStyle.Top;
            this.GbInstallVCRuntime.Location = new System.Drawing.Point(3, 333);
            this.GbInstallVCRuntime.Name = "GbInstallVCRuntime";
            this.GbInstallVCRuntime.Size = new System.Drawing.Size(678, 48);
            this.GbInstallVCRuntime.TabIndex = 5;
            this.GbInstallVCRuntime.TabStop = false;
            this.GbInstallVCRuntime.Text = "VC Runtime";
            this.GbInstallVCRuntime.Visible = false;
            // 
            // VCRPicture
            // 
            this.VCRPicture.Location = new System.Drawing.Point(6, 15);
            this.VCRPicture.Name = "VCRPicture";
            this.VCRPicture.Size = new System.Drawing.Size(24, 24);
            this.VCRPicture.TabIndex = 0;
            this.VCRPicture.TabStop = false;
            // 
            // LblInstallVCRuntime
            // 
            this.LblInstallVCRuntime.AutoSize = true;
            this.LblInstallVCRuntime.Location = new System.Drawing.Point(36, 21);
            this.LblInstallVCRuntime.Name = "LblInstallVCRuntime";
            this.LblInstallVCRuntime.Size = new System.Drawing.Size(192, 13);
            this.LblInstallVCRuntime.TabIndex = 1;
            this.LblInstallVCRuntime.Text = "Migrator tool needs to install VC runtime";
            // 
            // BtnInstallVCRuntime
            // 
            this.BtnInstallVCRuntime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnInstallVCRuntime.Location = new System.Drawing.Point(535, 16);
            this.BtnInstallVCRuntime.Name = "BtnInstallVCRuntime";
            this.BtnInstallVCRuntime.Size = new System.Drawing.Size(134, 23);
            this.BtnInstallVCRuntime.TabIndex = 2;
            this.BtnInstallVCRuntime.Text = "Install VC runtime ...";
            this.BtnInstallVCRuntime.UseVisualStyleBackColor = true;
            this.BtnInstallVCRuntime.Click += new System.EventHandler(this.BtnInstallVCRuntime_Click);
            // 
            // PageInitialInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PageInitialInfo";
            this.Size = new System.Drawing.Size(684, 527);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbMigrationType.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.GbConfigurationNeeded.ResumeLayout(false);
            this.GbConfigurationNeeded.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AsteriskBox)).EndInit();
            this.GbInstallVCRuntime.ResumeLayout(false);
            this.GbInstallVCRuntime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VCRPicture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
