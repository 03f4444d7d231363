using System.Drawing;
using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    public partial class FormCustomMessageBox
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel layoutMain;
        private Label lbMainText;
        private FlowLayoutPanel layoutButtons;
        private Button btnOk;
        private Button btnNo;
        private Button btnYes;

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
            layoutButtons = new FlowLayoutPanel();
            btnOk = new Button();
            btnNo = new Button();
            btnYes = new Button();
            layoutMain.SuspendLayout();
            layoutButtons.SuspendLayout();
            SuspendLayout();
            //
            // layoutMain
            //
            layoutMain.AutoSize = true;
            layoutMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            layoutMain.ColumnCount = 1;
            layoutMain.ColumnStyles.Add(new ColumnStyle());
            layoutMain.Controls.Add(lbMainText, 0, 0);
            layoutMain.Controls.Add(layoutButtons, 0, 1);
            layoutMain.Location = new Point(0, 0);
            layoutMain.Name = "layoutMain";
            layoutMain.Padding = new Padding(6);
            layoutMain.RowCount = 2;
            layoutMain.RowStyles.Add(new RowStyle());
            layoutMain.RowStyles.Add(new RowStyle());
            layoutMain.TabIndex = 0;
            //
            // lbMainText
            //
            lbMainText.AutoSize = true;
            lbMainText.Font = new Font("Microsoft Sans Serif", 8.25F);
            lbMainText.Margin = new Padding(3, 3, 3, 12);
            lbMainText.MaximumSize = new Size(480, 0);
            lbMainText.Name = "lbMainText";
            lbMainText.TabIndex = 0;
            //
            // layoutButtons
            //
            layoutButtons.Anchor = AnchorStyles.Right;
            layoutButtons.AutoSize = true;
            layoutButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            layoutButtons.Controls.Add(btnOk);
            layoutButtons.Controls.Add(btnNo);
            layoutButtons.Controls.Add(btnYes);
            layoutButtons.FlowDirection = FlowDirection.RightToLeft;
            layoutButtons.Margin = new Padding(0);
            layoutButtons.MinimumSize = new Size(240, 0);
            layoutButtons.Name = "layoutButtons";
            layoutButtons.TabIndex = 1;
            layoutButtons.WrapContents = false;
            //
            // btnOk
            //
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Font = new Font("Microsoft Sans Serif", 8.25F);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(74, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            //
            // btnNo
            //
            btnNo.DialogResult = DialogResult.No;
            btnNo.Font = new Font("Microsoft Sans Serif", 8.25F);
            btnNo.Name = "btnNo";
            btnNo.Size = new Size(74, 23);
            btnNo.TabIndex = 1;
            btnNo.Text = "No";
            btnNo.UseVisualStyleBackColor = true;
            //
            // btnYes
            //
            btnYes.DialogResult = DialogResult.Yes;
            btnYes.Font = new Font("Microsoft Sans Serif", 8.25F);
            btnYes.Name = "btnYes";
            btnYes.Size = new Size(74, 23);
            btnYes.TabIndex = 0;
            btnYes.Text = "Yes";
            btnYes.UseVisualStyleBackColor = true;
            //
            // FormCustomMessageBox
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(layoutMain);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormCustomMessageBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            layoutMain.ResumeLayout(false);
            layoutMain.PerformLayout();
            layoutButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
