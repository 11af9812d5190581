/*
 * Has the same shape as ButtonCell, a Title and a click command, but is a separate type, so a
 * template selector can give it its own view.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class ItalicButtonCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value, nameof(Title)); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick)); }
}
