using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// An entry of a setup drop-down list and the item it stands for.
/// </summary>
public class SetupDropdownItemCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private object _item;
    public object Item { get => _item; set => SetProperty(ref _item, value); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
}
