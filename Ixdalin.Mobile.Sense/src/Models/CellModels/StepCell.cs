using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A numbered step of an explanation, tapped for more help where it has a command.
/// </summary>
public class StepCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }

    private int _stepNumber;
    public int StepNumber { get => _stepNumber; set => SetProperty(ref _stepNumber, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }
}
