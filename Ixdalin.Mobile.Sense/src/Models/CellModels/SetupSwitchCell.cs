using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A switch on a setup page with a line of explanation.
/// </summary>
public class SetupSwitchCell : GroupedListSwitchCell
{
    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }
}
