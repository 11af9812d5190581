using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A language in the language list; the selected one shows a check mark.
/// </summary>
public class GroupedListLanguageButtonCell : GroupedListButtonCell
{
}
