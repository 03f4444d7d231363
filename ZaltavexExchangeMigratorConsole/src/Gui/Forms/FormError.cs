namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
    /// <summary>
    /// The message box with an OK button only, under the caption "Error".
    /// </summary>
    public class FormError : FormCustomMessageBox
    {
        public FormError(string message) : base(message, CustomMessageBoxButtons.Ok)
        {
            Text = "Error";
        }
    }
}
