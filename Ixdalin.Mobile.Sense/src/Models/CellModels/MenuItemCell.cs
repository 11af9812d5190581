using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A side menu entry and the menu item it stands for.
/// </summary>
public class MenuItemCell : Core.Ui.Models.CellModels.MenuItemCell
{
    private MenuItemEnum _menuItem;
    public MenuItemEnum MenuItem { get => _menuItem; set => SetProperty(ref _menuItem, value); }
}
