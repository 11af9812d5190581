/*
 * Collects the installation address and, for installers, a client name during device setup, then
 * saves them to the device and moves on to the next setup step. InitializeAsync reads the
 * configuration passed in and the stored role and device type, then SetupFieldsAsync builds the
 * input cells and fills them from the device's current address, falling back to the
 * configuration's country. While the page is visible, edits to the zip or city fields with country
 * "BE" trigger a background city search whose results appear as a pick list. Choosing a city fills
 * both fields and keeps its id, which OnContinueAsync sends with the address before navigating
 * according to the device type.
 */
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Prism.Mvvm;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Constants;
using Prism.AppModel;
using System.ComponentModel;
using Prism.Common;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Holds the selected country and city id apart from the visible inputs, because the cells only
/// carry text.
/// </summary>
internal class ConfigurationLocationViewModel : BaseSetupConfigurationViewModel, IInitializeAsync, IPageLifecycleAware
{
    private readonly ICodeListManager _codeListManager;
    private readonly ICityCacheManager _cityCacheManager;
    public CustomIxdalinObservableCollection<CityCell> _cities = new CustomIxdalinObservableCollection<CityCell>();
    private Country? _selectedCountry;
    /// <summary>
    /// Set only from a city cache match, either on load or when a city is picked. Any edit to the
    /// zip or city field clears it, so a stale id never stays paired with text the user changed.
    /// </summary>
    private Guid? _selectedCityId = null;
    private ConfigurationDetails? _configurationDetails;
    private RoleTypeEnum _userRoleType;
    private DeviceType _selectedDeviceType;
    private ICommand? _commandSelectCountry;
    private CountrySelectionCell _inputCountrySelection;
    private bool _showClientInput;

    private InputCell _inputClient;
    private InputCell _inputZip;
    private InputCell _inputCity;
    private InputCell _inputStreetAddress;
    private InputCell _inputHouseNumber;
    private InputCell _inputPoBox;
    private SetupStepProgressCell _stepProgress;
    private bool _showCities;

    public ConfigurationLocationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        ICodeListManager codeListManager, ICityCacheManager cityCacheManager) : base(dependencyContainer, true)
    {
        _codeListManager = codeListManager;
        _cityCacheManager = cityCacheManager;

        // Both commands are LockedAsyncCommand instances, presumably so a second tap does not
        // start an overlapping save or navigation while one is still running.
        CommandContinue = new LockedAsyncCommand(OnContinueAsync);
        CommandSelectCountry = new LockedAsyncCommand(OnSelectCountryAsync);
    }

    #region Public properties

    public string TxtTitle =>
        I18NManager.Translate("configuration_location_title");

    public string TxtMessage =>
        I18NManager.Translate("configuration_location_subtitle");

    public string TxtClient =>
        I18NManager.Translate("configuration_location_client");

    public string TxtCountry =>
        I18NManager.Translate("configuration_location_country");

    public string TxtZipCode =>
        I18NManager.Translate("configuration_location_zip");

    public string TxtCity =>
        I18NManager.Translate("configuration_location_city");

    public string TxtStreetAddress =>
        I18NManager.Translate("configuration_location_street");

    public string TxtHouseNumber =>
        I18NManager.Translate("configuration_location_no");

    public string TxtPoBox =>
        I18NManager.Translate("configuration_location_po_box");

    public string TxtContinue =>
        I18NManager.Translate("define_role_continue");

    public string TxtErrorEmptyField =>
        I18NManager.Translate("error_empty_field");

    public string TxtNoCountriesError =>
        I18NManager.Translate("no_countries_error");

    public LockedAsyncCommand CommandContinue { get; }

    public ICommand? CommandSelectCountry
    {
        get => _commandSelectCountry;
        set => SetProperty(ref _commandSelectCountry, value);
    }

    public CountrySelectionCell InputCountrySelection
    {
        get => _inputCountrySelection;
        set => SetProperty(ref _inputCountrySelection, value);
    }

    public bool ShowClientInput
    {
        get => _showClientInput;
        set => SetProperty(ref _showClientInput, value);
    }

    public InputCell InputClient
    {
        get => _inputClient;
        set => SetProperty(ref _inputClient, value);
    }

    public InputCell InputZip
    {
        get => _inputZip;
        private set => SetProperty(ref _inputZip, value);
    }

    public InputCell InputCity
    {
        get => _inputCity;
        private set => SetProperty(ref _inputCity, value);
    }

    public InputCell InputStreetAddress
    {
        get => _inputStreetAddress;
        private set => SetProperty(ref _inputStreetAddress, value);
    }

    public InputCell InputHouseNumber
    {
        get => _inputHouseNumber;
        private set => SetProperty(ref _inputHouseNumber, value);
    }

    public InputCell InputPoBox
    {
        get => _inputPoBox;
        private set => SetProperty(ref _inputPoBox, value);
    }

    public SetupStepProgressCell StepProgress
    {
        get => _stepProgress;
        private set => SetProperty(ref _stepProgress, value);
    }

    public CustomIxdalinObservableCollection<CityCell> Cities
    {
        get => _cities;
        set => SetProperty(ref _cities, value);
    }

    public bool ShowCities
    {
        get => _showCities;
        private set => SetProperty(ref _showCities, value);
    }

    #endregion

    /// <summary>
    /// Runs before the fields exist. The configuration details must be read here because
    /// SetupFieldsAsync dereferences them without a null check.
    /// </summary>
    public Task InitializeAsync(INavigationParameters parameters)
    {
        Initialize(parameters);

        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

        var savedConfigurationDeviceType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
        // If the stored setting is empty or unparsable, TryParse leaves the enum's default value.
        // A device type matching none of the three cases in OnContinueAsync saves the address but
        // navigates nowhere.
        Enum.TryParse(savedConfigurationDeviceType, out _selectedDeviceType);

        var savedConfigurationRole = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        Enum.TryParse(savedConfigurationRole, out RoleTypeEnum currentSettingsSelectedRole);
        _userRoleType = currentSettingsSelectedRole;
        // Only the Installer role sees the client field. Other roles still send InputClient.Value,
        // which stays at whatever the cell holds by default.
        ShowClientInput = _userRoleType == RoleTypeEnum.Installer;

        return SetupFieldsAsync();
    }

    /// <summary>
    /// Coming back from the country selection page, the chosen code arrives as a parameter. It is
    /// resolved against the full country list so _selectedCountry holds the complete object, not
    /// just the code.
    /// </summary>
    public override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        IsBusy = true;
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            var countryCode = parameters.GetValue<string>(NavigationUrlParameters.SelectedCountryCodeParameter);
            if (!string.IsNullOrEmpty(countryCode))
            {
                var countriesResult = await _codeListManager.GetCountriesAsync();
                // A failed request, an empty list, or a code that is not in the list all end in
                // the same error path, and the previous selection is kept.
                if (countriesResult.IsSuccess && !countriesResult.Result.IsNullOrEmpty() &&
                    countriesResult.Result.FirstOrDefault(c => c.Code == countryCode) is { } country)
                {
                    _selectedCountry = country;
                    InputCountrySelection.Value = country.Name;
                    InputCountrySelection.Placeholder = TxtCountry;
                }
                else
                {
                    HandleError(TxtNoCountriesError, null, null, countriesResult);
                }
            }
        }

        IsBusy = false;
    }

    /// <summary>
    /// Attaches the zip and city handlers only while the page is visible. It relies on
    /// SetupFieldsAsync having already created InputZip and InputCity.
    /// </summary>
    public void OnAppearing()
    {
        base.OnAppearing();
        InputZip.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
        InputCity.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
    }

    /// <summary>
    /// Detaches the same handlers so a hidden page does not run searches. These handlers are also
    /// detached and reattached in OnSelectCity.
    /// </summary>
    public void OnDisappearing()
    {
        base.OnDisappearing();
        InputZip.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        InputCity.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
    }

    /// <summary>
    /// Creates fresh cells, which replaces any earlier ones and their subscriptions, then pre-fills
    /// them from the address the device already stores.
    /// </summary>
    private async Task SetupFieldsAsync()
    {
        IsBusy = true;

        InputClient = new InputCell {Placeholder = TxtClient, ReturnType = Microsoft.Maui.ReturnType.Done};
        InputCountrySelection = new CountrySelectionCell {Placeholder = TxtCountry};
        InputZip = new InputCell {Placeholder = TxtZipCode, ReturnType = Microsoft.Maui.ReturnType.Next};
        InputCity = new InputCell {Placeholder = TxtCity, ReturnType = Microsoft.Maui.ReturnType.Next};
        InputStreetAddress = new InputCell {Placeholder = TxtStreetAddress, ReturnType = Microsoft.Maui.ReturnType.Next};
        InputHouseNumber = new InputCell {Placeholder = TxtHouseNumber, ReturnType = Microsoft.Maui.ReturnType.Next};
        InputPoBox = new InputCell {Placeholder = TxtPoBox, ReturnType = Microsoft.Maui.ReturnType.Done};

        // Get current location info
        var getDeviceGlobalConstellationAddressResult =
            await _configurationDetails!.Device.ConfigurationManager.GetGlobalConstellationAddressAsync();
        // A missing street, postal code or city becomes an empty string, so the cells never hold
        // null from this path.
        if (getDeviceGlobalConstellationAddressResult.IsSuccess && getDeviceGlobalConstellationAddressResult.Result is
                {} address)
        {
            InputStreetAddress.Value = address.Street ?? string.Empty;
            InputZip.Value = address.PostalCode ?? string.Empty;
            InputCity.Value = address.City ?? string.Empty;
            // Looks up only the cached country list, with no network call. An unknown or missing
            // code returns null and falls back to the configuration's country.
            _selectedCountry = _codeListManager.GetCountryFromCacheByCode(address.Country ?? string.Empty);
            if (_selectedCountry != null)
            {
                InputCountrySelection.Value = _selectedCountry.Name;
            }
            else
            {
                SetSelectedCountryFromConfiguration();
            }

            // Runs after the zip and city values are assigned. Any reset those assignments trigger
            // through an attached handler therefore happens before the id is resolved.
            TrySetSelectedCityId(address);
        }
        else
        {
            HandleError(null, null, null, getDeviceGlobalConstellationAddressResult);

            // Even when the address cannot be read, the country can still come from the
            // configuration, so the form is not left completely empty.
            SetSelectedCountryFromConfiguration();
        }

        // The progress cell needs the role, which is why InitializeAsync resolves the role before
        // calling this method.
        StepProgress = new SetupStepProgressCell {CurrentStep = ConfigurationStepsEnum.InstallationDetails, UserRole = _userRoleType, DeviceType = _configurationDetails.Device.Device.DeviceType};

        // Re-evaluates the continue command once the fields and selections are in place.
        CommandContinue.RaiseCanExecuteChanged();

        IsBusy = false;
    }

    private async Task OnContinueAsync()
    {
        IsBusy = true;

        var selectedCountryCode = _selectedCountry?.Code;
        // A city id is kept only when the country code is "BE". For any other country the city is
        // sent by name and postal code only, even if an id was set earlier.
        _configurationDetails!.Address = new Address
        {
                Country = _selectedCountry,
                City = new City() {Id = selectedCountryCode?.Equals("BE") == true ? _selectedCityId : null, Name = InputCity.Value, PostalCode = InputZip.Value},
                Street = InputStreetAddress.Value,
                HouseNumber = InputHouseNumber.Value,
                PoBox = InputPoBox.Value
        };
        _configurationDetails.Client = InputClient.Value;

        var updateAddressResult =
            await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationAddressAsync(
                _configurationDetails.Address);

        // The client details are updated whether or not the address update succeeded.
        _configurationDetails.Device.ConfigurationManager.UpdateClientDetails(InputClient.Value);

        // Busy is cleared before the result is checked, so the error handling and the navigation
        // both run with the page no longer marked busy.
        IsBusy = false;

        // On failure the method stops here, passing itself to HandleError and skipping navigation.
        if (!updateAddressResult.IsSuccess)
        {
            HandleError(null, OnContinueAsync, null, updateAddressResult);

            return;
        }

        var parameters = new NavigationParameters
        {
                {NavigationUrlParameters.ConfigurationDetails, _configurationDetails}
        };

        // Picks the next setup page by device type. The same parameters object, carrying the
        // updated configuration, goes to each target page.
        switch (_selectedDeviceType)
        {
            case DeviceType.Waves:
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationFlowrate, parameters);
                break;
            case DeviceType.Sense:
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationChooseBuildingType, parameters);
                break;
            case DeviceType.HealthBoxGo:
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationHealthboxFlowrate, parameters);
                break;
        }
    }

    /// <summary>
    /// Passes the current country code, when there is one, so the selection page receives the
    /// current choice. The answer comes back through OnNavigatedTo on back navigation.
    /// </summary>
    private Task OnSelectCountryAsync()
    {
        var parameters = new NavigationParameters();
        if (_selectedCountry is not null)
        {
            parameters.Add(NavigationUrlParameters.SelectedCountryCodeParameter, _selectedCountry.Code);
        }

        return NavigationService.NavigateAsync(NavigationUrls.SetupCountrySelection, parameters);
    }

    /// <summary>
    /// Reacts only to changes of the Value property. Other property notifications from the cells
    /// are ignored.
    /// </summary>
    private void ZipCodeOrCityInput_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(InputCell.Value))
        {
            // Must always reset selected city id when the user changes anything in the zip code or city fields
            _selectedCityId = null;

            // Check if characters are removed, can still fire an extra search if there is a match
            var removingInput = false;
            if (e is PropertyChangedExtendedEventArgs<string> valueArgs)
            {
                // True only when exactly the last character was removed. For example, "1000" to
                // "100" gives true, but "1000" to "10" or "100" to "200" gives false.
                removingInput =
                    !string.IsNullOrEmpty(valueArgs.OldValue) && !string.IsNullOrEmpty(valueArgs.NewValue) &&
                    valueArgs.NewValue.Length < valueArgs.OldValue.Length &&
                    valueArgs.OldValue[..^1].Equals(valueArgs.NewValue);
            }

            // City search applies only when the country code is "BE". For other countries, typing
            // just clears the city id.
            if (_selectedCountry is {Code: "BE"} && sender is InputCell input)
            {
                GetCitiesForBelgium(input.Value, removingInput);
            }
        }
    }

    /// <summary>
    /// Matches the device's stored city name and postal code against the cache, so a pre-filled
    /// address keeps its city id without the user picking it again.
    /// </summary>
    private void TrySetSelectedCityId(AddressResponse address)
    {
        if (_selectedCountry?.Code is "BE" && address.City is
                {} searchString && address.PostalCode is {} postalCode)
        {
            // Searching by name can return several cities, so the postal code picks the right one.
            // No match, or a null result, leaves the id null.
            var city = _cityCacheManager.SearchCitiesForBelgium(searchString)?.FirstOrDefault(x =>
                x.PostalCode == postalCode);
            _selectedCityId = city?.Id;
        }
    }

    /// <param name="removingCharacters">
    /// <see langword="true"/> if the user is currently removing characters from the search string,
    /// may result in an extra search if we find a match
    /// </param>
    private void GetCitiesForBelgium(string? searchString, bool removingCharacters)
    {
        // Close and exit early
        if (searchString.IsNullOrEmpty())
        {
            // Empty input hides the list right away, on the calling thread, without starting a
            // search.
            Cities.Clear();
            ShowCities = false;
            return;
        }

        // Keep all search operations on a background thread and communicate back with the main thread
        _  = Task.Run(() =>
        {
            // Each keystroke starts its own background search, and results are applied in whatever
            // order the searches finish.
            var cities = _cityCacheManager.SearchCitiesForBelgium(searchString);

            // Cities and ShowCities are bound to the UI, so they are changed only on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (cities.IsNullOrEmpty())
                {
                    Cities.Clear();
                }
                else if (cities.Length == 1)
                {
                    // If the user is removing characters, but still has results visible, no need to force close them
                    var firstCity = cities.First();
                    // A single hit is selected automatically unless the user just deleted a
                    // character and the hit matches the text neither by postal code nor by name.
                    // In that case Cities is left unchanged, so the earlier list stays visible.
                    if (!removingCharacters || firstCity.PostalCode.Equals(searchString) || firstCity.Name.Equals(searchString))
                    {
                        OnSelectCity(firstCity);
                    }
                }
                else
                {
                    // Each result row gets its own command that calls OnSelectCity with that row's
                    // city.
                    Cities.ReplaceWith(cities.Select(c => new CitySearchCell {City = c, CommandOnClick = new LockedCommand<City>(OnSelectCity), SearchString = searchString}));
                }

                // The visibility follows whatever Cities holds after the branch above, including a
                // list left unchanged by the single-hit case.
                ShowCities = Cities.IsNullOrEmpty() is not true;
            });
        });
    }

    /// <summary>
    /// Reached from a tapped row or an automatic single hit. It records the id and overwrites both
    /// fields with the chosen city's values.
    /// </summary>
    private void OnSelectCity(City city)
    {
        _selectedCityId = city.Id;

        // Detaching the handlers first stops the two assignments below from clearing the new id
        // and starting another search.
        InputZip.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        InputCity.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        InputZip.Value = city.PostalCode;
        InputCity.Value = city.Name;
        InputZip.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
        InputCity.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;

        Cities.Clear();
        ShowCities = false;
    }

    /// <summary>
    /// Used when the device has no usable country. It takes the configuration's country unless its
    /// code is "OTH", and it leaves the selection unchanged if that code is not in the cache.
    /// </summary>
    private void SetSelectedCountryFromConfiguration()
    {
        if (_configurationDetails?.Country is {Code: not "OTH"} fallbackCountry)
        {
            _selectedCountry = _codeListManager.GetCountryFromCacheByCode(fallbackCountry.Code);
            if (_selectedCountry != null)
            {
                InputCountrySelection.Value = _selectedCountry.Name;
            }
        }
    }
}
