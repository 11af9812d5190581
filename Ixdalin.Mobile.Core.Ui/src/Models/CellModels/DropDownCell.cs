/*
 * One option of a dropdown list with a Title, a click command and an IsSelected flag. Setting
 * IsSelected here does not clear the flag on sibling cells.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DropDownCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value, nameof(Title)); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick)); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value, nameof(IsSelected)); }
}
