using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A numbered step with a button that performs it.
/// </summary>
public class StepButtonCell : StepCell
{
    private string _buttonTitle;
    public string ButtonTitle { get => _buttonTitle; set => SetProperty(ref _buttonTitle, value); }
}
