using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A button of a setup page, with an arrow where it leads to another page.
/// </summary>
public class SetupButtonCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private bool _showRightArrow;
    public bool ShowRightArrow { get => _showRightArrow; set => SetProperty(ref _showRightArrow, value); }
}
