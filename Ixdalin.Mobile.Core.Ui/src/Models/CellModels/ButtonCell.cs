/*
 * A list cell for a titled button, whose CommandOnClick is the command bound to the click; both
 * setters raise change notification.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class ButtonCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value, nameof(Title)); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick)); }
}
