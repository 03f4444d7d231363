/*
 * Contract for a wizard page: its BarPanel tile, its button texts and visibility, whether an
 * action is available and its message, and the navigation hooks Next, Back and
 * AlternativeNextAction, plus Init and Action.
 */
using System;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorConsole.Controls;

namespace Zaltavex.ExchangeMigratorConsole.Interfaces
{
  public interface IPage
  {
    PageActionBase ActionBase { get; }
    IPageParent PageParent { get; set; }

    bool IsActionAvailable { get; }
    string ActionMessage { get; }

    BarPanel Panel { get; }
    string LeftButtonText { get; }
    string RightButtonText { get; }
    bool IsLeftButton { get; }
    bool IsRightButton { get; }

    bool AlternativeNextAction();
    bool Next();
    bool Back();
    void Init();
    void Action();
  }
}
