/*
 * Wraps one Country for a selectable list, together with its selection flag, click command and
 * checkmark color. Each setter raises change notification when its value changes.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CountryCell : BaseCell
{
    public Country Country
    {
        get => _country;
        set => SetProperty(ref _country, value, nameof(Country));
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value, nameof(IsSelected));
    }

    public ICommand CommandOnClick
    {
        get => _commandOnClick;
        set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick));
    }

    private Country _country;
    private bool _isSelected;
    private ICommand _commandOnClick;

    private Color _checkmarkColor;
    public Color CheckmarkColor
    {
        get => _checkmarkColor;
        // SetProperty gets no property name here, so it falls back to the caller's name,
        // CheckmarkColor.
        set => SetProperty(ref _checkmarkColor, value);
    }
}
