/*
 * Wraps one City for display in a list, together with the command to run when it is clicked; both
 * setters raise change notification.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CityCell : BaseCell
{
    public City City
    {
        get => _city;
        set => SetProperty(ref _city, value, nameof(City));
    }

    public ICommand CommandOnClick
    {
        get => _commandOnClick;
        set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick));
    }

    private City _city;
    private ICommand _commandOnClick;
}
