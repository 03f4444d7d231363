/*
 * Shows a modal yes/no question whose caption and message come from the constructor. Clicking Yes
 * or No sets the matching DialogResult, which closes the dialog. ResizeQuestion, called after
 * construction, fits the window to a long message.
 */
using System;
using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    public partial class FormAskQuestion : Form
    {
        public FormAskQuestion(string caption, string text)
        {
            InitializeComponent();
            Text = caption;
            lbMainText.Text = text;
        }

        public void ResizeQuestion()
        {
            AutoSize = true;
            layoutButtons.AutoSize = true;
            lbMainText.TextAlign = System.Drawing.ContentAlignment.TopLeft;

            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            // The label's left offset counts twice to give equal margins on both sides, so X=3 and
            // a preferred width of 400 give 406.
            int width = lbMainText.Location.X * 2 + lbMainText.PreferredWidth;
            // Adds the fixed height of the button row below the text.
            int height = lbMainText.Location.Y * 2 + lbMainText.PreferredHeight + layoutButtons.Height;
            ClientSize = new System.Drawing.Size(width, height);
        }

        private void OnBtnYesClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
        }

        private void OnBtnNoClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }
    }
}
