using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    public partial class FormAskQuestion
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel layoutMain;
        private Label lbMainText;
        private TableLayoutPanel layoutButtons;
        private Button btnYes;
        private Button btnNo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            layoutMain = new TableLayoutPanel();
            lbMainText = new Label();
            layoutButtons = new TableLayoutPanel();
            btnYes = new Button();
            btnNo = new Button();
            layoutMain.SuspendLayout();
            layoutButtons.SuspendLayout();
            SuspendLayout();
            //
            // layoutMain
            //
            layoutMain.ColumnCount = 1;
            layoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layoutMain.Controls.Add(lbMainText, 0, 0);
            layoutMain.Controls.Add(layoutButtons, 0, 1);
            layoutMain.Dock = DockStyle.Fill;
            layoutMain.Location = new Point(0, 0);
            layoutMain.Name = "layoutMain";
            layoutMain.RowCount = 2;
            layoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            layoutMain.Size = new Size(323, 118);
            layoutMain.TabIndex = 0;
            //
            // lbMainText
            //
            lbMainText.AutoSize = true;
            lbMainText.Dock = DockStyle.Fill;
            lbMainText.Font = new Font("Microsoft Sans Serif", 8.25F);
            lbMainText.Location = new Point(3, 0);
            lbMainText.Name = "lbMainText";
            lbMainText.Size = new Size(317, 91);
            lbMainText.TabIndex = 0;
            lbMainText.Text = "Do you really want to exit the application? Premature exit may harm ongoing migration process.";
            lbMainText.TextAlign = ContentAlignment.MiddleCenter;
            //
            // layoutButtons
            //
            layoutButtons.AutoScroll = true;
            layoutButtons.ColumnCount = 3;
            layoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            layoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layoutButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            layoutButtons.Controls.Add(btnYes, 0, 0);
            layoutButtons.Controls.Add(btnNo, 2, 0);
            layoutButtons.Dock = DockStyle.Fill;
            layoutButtons.Location = new Point(0, 91);
            layoutButtons.Margin = new Padding(0);
            layoutButtons.Name = "layoutButtons";
            layoutButtons.RowCount = 1;
            layoutButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layoutButtons.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            layoutButtons.Size = new Size(323, 27);
            layoutButtons.TabIndex = 1;
            //
            // btnYes
            //
            btnYes.Dock = DockStyle.Top;
            btnYes.Font = new Font("Microsoft Sans Serif", 8.25F);
            btnYes.Location = new Point(3, 3);
            btnYes.Name = "btnYes";
            btnYes.Size = new Size(74, 21);
            btnYes.TabIndex = 0;
            btnYes.Text = "Yes";
            btnYes.UseVisualStyleBackColor = true;
            btnYes.Click += new EventHandler(OnBtnYesClick);
            //
            // btnNo
            //
            btnNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnNo.DialogResult = DialogResult.Cancel;
            btnNo.Font = new Font("Microsoft Sans Serif", 8.25F);
            btnNo.Location = new Point(246, 3);
            btnNo.Name = "btnNo";
            btnNo.Size = new Size(74, 21);
            btnNo.TabIndex = 1;
            btnNo.Text = "No";
            btnNo.UseVisualStyleBackColor = true;
            btnNo.Click += new EventHandler(OnBtnNoClick);
            //
            // FormAskQuestion
            //
            AcceptButton = btnYes;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = btnNo;
            ClientSize = new Size(323, 118);
            ControlBox = false;
            Controls.Add(layoutMain);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAskQuestion";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Exit application";
            layoutMain.ResumeLayout(false);
            layoutMain.PerformLayout();
            layoutButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
