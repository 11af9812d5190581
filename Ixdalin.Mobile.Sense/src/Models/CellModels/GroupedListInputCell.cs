using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A free text input in a grouped list, without a title.
/// </summary>
public class GroupedListInputCell : InputCell
{
    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }
}
