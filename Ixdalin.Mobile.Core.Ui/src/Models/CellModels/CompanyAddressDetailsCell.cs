/*
 * Groups the InputCell models of an address form into one list cell: zip code, city, street, house
 * number, PO box and phone number. Next to them sit a list of CityCell choices and a ShowCities
 * flag. Each setter replaces a whole child cell or collection and raises change notification only
 * for that property. Edits made inside a child cell notify through the child itself.
 */
using Ixdalin.Mobile.Core.Ui.Utils;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CompanyAddressDetailsCell : BaseCell
{
    private InputCell _zipCodeCell;
    public InputCell ZipCodeCell
    {
        get => _zipCodeCell;
        set => SetProperty(ref _zipCodeCell, value, nameof(ZipCodeCell));
    }

    private InputCell _cityCell;
    public InputCell CityCell
    {
        get => _cityCell;
        set => SetProperty(ref _cityCell, value, nameof(CityCell));
    }
    private InputCell _streetAddressCell;
    public InputCell StreetAddressCell
    {
        get => _streetAddressCell;
        set => SetProperty(ref _streetAddressCell, value, nameof(StreetAddressCell));
    }
    private InputCell _houseNumberCell;
    public InputCell HouseNumberCell
    {
        get => _houseNumberCell;
        set => SetProperty(ref _houseNumberCell, value, nameof(HouseNumberCell));
    }
    private InputCell _poBoxCell;
    public InputCell PoBoxCell
    {
        get => _poBoxCell;
        set => SetProperty(ref _poBoxCell, value, nameof(PoBoxCell));
    }
    private InputCell _phoneNumberCell;
    public InputCell PhoneNumberCell
    {
        get => _phoneNumberCell;
        set => SetProperty(ref _phoneNumberCell, value, nameof(PhoneNumberCell));
    }

    /// <summary>
    /// Cities starts as an empty collection rather than null.
    /// </summary>
    public CustomIxdalinObservableCollection<CityCell> _cities = new();
    public CustomIxdalinObservableCollection<CityCell> Cities
    {
        get => _cities;
        set => SetProperty(ref _cities, value, nameof(Cities));
    }

    private bool _showCities;

    public bool ShowCities
    {
        get => _showCities;
        set => SetProperty(ref _showCities, value, nameof(ShowCities));
    }
}
