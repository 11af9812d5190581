using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The title of a form.
/// </summary>
public class TitleCell : BaseCell
{
    private string _text;
    public string Text { get => _text; set => SetProperty(ref _text, value); }
}
