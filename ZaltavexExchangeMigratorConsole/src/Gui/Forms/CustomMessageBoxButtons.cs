/*
 * Bit flags for the buttons of a custom message box: YesNo is Yes|No (3), and All is Yes|No|Ok
 * (7).
 */
using System;
using System.Windows.Forms;
using Zaltavex.ExchangeMigratorConsole.Localization;

namespace Zaltavex.ExchangeMigratorConsole.Gui.Forms
{
  [Flags]
  public enum CustomMessageBoxButtons
  {
    Yes = 1,
    No = 2,
    YesNo = 3,
    Ok = 4,
    All = 7,
  }
}
