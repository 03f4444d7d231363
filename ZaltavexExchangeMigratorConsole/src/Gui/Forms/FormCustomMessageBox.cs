using System.Windows.Forms;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    /// <summary>
    /// Shows a text with the buttons asked for; each button closes the dialog with its own result
    /// (Yes, No or OK).
    /// </summary>
    public partial class FormCustomMessageBox : Form
    {
        public FormCustomMessageBox(string message, CustomMessageBoxButtons buttons)
        {
            InitializeComponent();
            Text = Application.ProductName;
            lbMainText.Text = message;

            btnYes.Visible = (buttons & CustomMessageBoxButtons.Yes) != 0;
            btnNo.Visible = (buttons & CustomMessageBoxButtons.No) != 0;
            btnOk.Visible = (buttons & CustomMessageBoxButtons.Ok) != 0;

            AcceptButton = btnOk.Visible ? btnOk : btnYes;
            CancelButton = btnNo.Visible ? btnNo : btnOk;
        }
    }
}
