using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A button with a line of explanation under its title.
/// </summary>
public class ButtonWithSubtitleCell : ButtonCell
{
    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }
}
