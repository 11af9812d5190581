/*
 * Edits the signed-in user's profile as a grouped list of cells. InitializeAsync loads the user
 * profile and, for installers, the company profile. It seeds the selected country and city id and
 * builds the cells, which it keeps in fields so their edits can be read back. ValuesChanged
 * rebuilds updated copies of the profiles from those cells and compares them with the loaded ones.
 * ExecuteUpdates then sends the copies built by the most recent ValuesChanged call, so that call
 * must come first. While a Belgian address is being typed, edits to the zip or city cell run a
 * city search, and its matches are inserted as pickable cells below the city cell.
 */
using Prism.Navigation;
using System.Windows.Input;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Prism.Services;
using Prism.AppModel;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using System.Collections.Generic;
using Ixdalin.Mobile.Sense.UI.Settings;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using System.Linq;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Microsoft.Maui.ApplicationModel;

namespace Ixdalin.Mobile.Sense.UI.Profile;

/// <summary>
/// The page works in one of two modes, chosen once by _isInstaller. End users edit personal info
/// plus a personal address. Installers edit personal info plus company details, and the address
/// cells belong to the company.
/// </summary>
internal class ProfileInfoViewModel : SettingsBaseViewModelTrackChanges, IInitializeAsync, INavigationAware, IPageLifecycleAware
{
    private readonly ICodeListManager _codeListManager;
    private readonly IUserManager _userManager;
    private readonly ICityCacheManager _cityCacheManager;

    /// <summary>
    /// These are the keys stored in a profile's Title, kept apart from the translated picker labels
    /// TxtGeneralMr and TxtGeneralMrs. GetSelectedHonorificValue and SetSelectedHonorificValue
    /// convert between the two.
    /// </summary>
    private const string ValueKeyMr = "Mr";
    private const string ValueKeyMrs = "Mrs";

    /// <summary>
    /// The loaded profile is kept untouched as the baseline for change detection. Its "Updated"
    /// twin is rebuilt from the cells on every change check and is what gets sent to the server.
    /// </summary>
    private UserProfile _userProfile;
    private UserProfile _userProfileUpdated;
    private CompanyProfile _companyProfile;
    private CompanyProfile _companyProfileUpdated;
    /// <summary>
    /// Seeded from the loaded address and replaced when the country picker returns. It decides
    /// whether the Belgian city search runs and whether _selectedCityId is written into the
    /// address.
    /// </summary>
    private Country _selectedCountry;
    /// <summary>
    /// Read once from the cache in InitializeAsync. It selects which cells are built, which change
    /// check runs and which update is sent.
    /// </summary>
    private bool _isInstaller;

    /// <summary>
    /// These cell references are reassigned each time the cells are built. Change checks read user
    /// input straight from their Value and SelectedItem.
    /// </summary>
    private GroupedListPickerCell _honorificCell;
    private GroupedListEntryCell _firstNameCell;
    private GroupedListEntryCell _lastNameCell;
    private GroupedListEntryCell _phoneNumberCell;
    private GroupedListButtonCell _countryCell;
    private GroupedListEntryCell _zipCodeCell;
    private GroupedListEntryCell _cityCell;
    private GroupedListEntryCell _streetCell;
    private GroupedListEntryCell _houseNumberCell;
    private GroupedListEntryCell _poBoxCell;
    private GroupedListEntryCell _companyNameCell;
    private GroupedListEntryCell _companyVatNumberCell;
    private GroupedListEntryCell _companyEmailCell;
    private GroupedListEntryCell _companyPhoneNumberCell;

    /// <summary>
    /// Holds the id of a city picked from the search results. Any zip or city edit clears it, so a
    /// hand-typed value never keeps an id from an earlier pick.
    /// </summary>
    private Guid? _selectedCityId;

    #region Lifecycle

    public ProfileInfoViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, ICodeListManager codeListManager, IUserManager userManager, ICityCacheManager cityCacheManager) : base(dependencyContainer)
    {
        _codeListManager = codeListManager;
        _userManager = userManager;
        _cityCacheManager = cityCacheManager;

        // The country cell passes its loaded country as the command parameter.
        CommandChooseCountry = new LockedAsyncCommand<Country>(OnChooseCountryAsync);
    }

    /// <summary>
    /// If the user profile fails to load, the error is shown, the list is marked empty and the
    /// method returns before any cell is created. If the company profile fails for an installer,
    /// the error is shown and no cells are built.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        _isInstaller = _userManager.GetIsInstallerFromCache();

        // Get user profile
        UserProfile userProfile = null;
        IsBusy = true;
        var userResult = await _userManager.GetUserProfileAsync();

        // The assignment inside the condition also treats a successful response with a null result
        // as a failure.
        if (userResult.IsSuccess && (userProfile = userResult.Result) != null)
        {
            _userProfile = userProfile;
        }
        else
        {
            HandleError(responses: userResult);
            IsEmptyList = true;
            IsBusy = false;
            return;
        }

        // Create installer UI
        if (_isInstaller)
        {
            var companyResponse = await _userManager.GetCompanyProfile();
            if (companyResponse.IsSuccess && companyResponse.Result != null)
            {
                _companyProfile = companyResponse.Result;

                // For installers the country and city id come from the company address, not from
                // the user's own address.
                _selectedCountry = _companyProfile.Address?.Country;
                _selectedCityId = _companyProfile.Address?.City?.Id;

                CreateInstallerItems(_userProfile, companyResponse.Result);
            }
            else
            {
                HandleError(responses: companyResponse);
            }
        }
        // Create default user UI
        else
        {
            _selectedCountry = _userProfile.Address?.Country;
            _selectedCityId = _userProfile.Address?.City?.Id;
            CreateEndUserItems(_userProfile);
        }
        IsBusy = false;
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Prism calls this on every navigation to the page, but only a back navigation carrying a
    /// country code changes anything. For example, when the picker returns "BE", the matching
    /// Country is looked up in the full country list, shown as the cell subtitle and stored in
    /// _selectedCountry. From then on, zip and city edits trigger the Belgian search.
    /// </summary>
    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        IsBusy = true;
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            var countryCode = parameters.GetValue<string>(NavigationUrlParameters.SelectedCountryCodeParameter);

            if (!string.IsNullOrEmpty(countryCode))
            {
                var countriesResult = await _codeListManager.GetCountriesAsync();

                Country country = null;
                // If the list fails to load, comes back empty or holds no match for the code,
                // country stays null. The error below is then shown and the previous selection is
                // kept.
                if (countriesResult.IsSuccess && !countriesResult.Result.IsNullOrEmpty())
                {
                    country = countriesResult.Result.FirstOrDefault(c => c.Code == countryCode);
                }

                if (country is not null)
                {
                    _countryCell.Subtitle = country.Name;
                    // _selectedCityId is not cleared here. CreateAddress simply drops it whenever
                    // the new country code is not "BE".
                    _selectedCountry = country;
                }
                else
                {
                    HandleError(TxtNoCountriesError, null, null, countriesResult);
                }
            }
        }
        IsBusy = false;
    }

    #endregion

    #region Base List Commands

    /// <summary>
    /// Sends the updated copies built by the latest ValuesChanged call. Nothing here rebuilds them
    /// from the cells.
    /// </summary>
    protected override async Task<bool> ExecuteUpdates()
    {
        return _isInstaller ? await UpdateInstallerAsync() : await UpdateUserAsync();
    }

    /// <summary>
    /// Besides answering the question, this call refreshes _userProfileUpdated (and
    /// _companyProfileUpdated for installers), which ExecuteUpdates relies on.
    /// </summary>
    protected override bool ValuesChanged()
    {
        return _isInstaller ? CheckIsUserOrCompanyUpdated() : CheckIsUserUpdated();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds the personal group followed by the personal address group, then swaps the whole list
    /// in one replacement.
    /// </summary>
    private void CreateEndUserItems(UserProfile userProfile)
    {
        var groups = new List<BaseCell>();
        groups.AddRange(CreatePersonalInfoItems(userProfile.Title, userProfile.FirstName, userProfile.LastName, userProfile.PhoneNumber));
        groups.AddRange(CreateAddressItems(userProfile?.Address?.Country, userProfile?.Address?.City?.PostalCode, userProfile?.Address?.City?.Name, userProfile?.Address?.Street, userProfile?.Address?.HouseNumber, userProfile?.Address?.PoBox));
        Items.ReplaceWith(groups);
    }

    /// <summary>
    /// The company group already contains the address cells, because CreateAddressItems returns
    /// them ungrouped in installer mode.
    /// </summary>
    private void CreateInstallerItems(UserProfile installerProfile, CompanyProfile companyProfile)
    {
        var groups = new List<BaseCell>();

        groups.AddRange(CreatePersonalInfoItems(installerProfile.Title, installerProfile.FirstName, installerProfile.LastName, installerProfile.PhoneNumber));
        groups.AddRange(CreateCompanyDetailItems(companyProfile));

        Items.ReplaceWith(groups);
    }

    /// <summary>
    /// The picker shows translated labels, while the stored title uses the ValueKey constants.
    /// </summary>
    private List<BaseCell> CreatePersonalInfoItems(string honorific, string firstName, string lastName, string phoneNumber)
    {
        var honorificPicker = new List<string>() { TxtGeneralMr, TxtGeneralMrs };
        _honorificCell = new()
        {
            Title = TxtProfileInfoHonorific,
            Placeholder = TxtGeneralChoose,
            ItemsSource = honorificPicker
        };
        // This must follow the cell assignment above, since it writes SelectedItem on
        // _honorificCell.
        SetSelectedHonorificValue(honorific);

        _firstNameCell = new()
        {
            Title = TxtProfileInfoFirstName,
            Value = firstName,
            Placeholder = TxtProfileInfoFirstName,
            ReturnType = Microsoft.Maui.ReturnType.Next
        };

        _lastNameCell = new()
        {
            Title = TxtProfileInfoLastName,
            Placeholder = TxtProfileInfoLastName,
            Value = lastName,
            ReturnType = Microsoft.Maui.ReturnType.Next
        };

        _phoneNumberCell = new()
        {
            Title = TxtProfileInfoPhoneNumber,
            Placeholder = TxtGeneralOptional,
            Value = phoneNumber,
            ShowSeparator = false,
            ReturnType = Microsoft.Maui.ReturnType.Next,
            KeyboardType = Microsoft.Maui.Keyboard.Numeric
        };

        return CreateCellsGroup(new List<BaseCell>() { _honorificCell, _firstNameCell, _lastNameCell, _phoneNumberCell },
            TxtProfileInfoTitle,
            false,
            true,
            false,
            true);
    }

    /// <summary>
    /// With no country, the subtitle falls back to the field label. CommandOnClickParameter keeps
    /// the loaded country even after a new pick, which is why OnChooseCountryAsync looks at
    /// _selectedCountry first.
    /// </summary>
    private List<BaseCell> CreateAddressItems(Country country, string zipCode, string city, string street, string houseNumber, string poBox)
    {
        _countryCell = new()
        {
            Title = TxtProfileInfoAddressCountry,
            Subtitle = country?.Name ?? TxtProfileInfoAddressCountry,
            CommandOnClick = CommandChooseCountry,
            CommandOnClickParameter = country
        };

        _zipCodeCell = new()
        {
            Title = TxtProfileInfoAddressZipCode,
            Placeholder = TxtProfileInfoAddressZipCode,
            Value = zipCode,
            KeyboardType = Microsoft.Maui.Keyboard.Numeric
        };

        _cityCell = new()
        {
            Title = TxtProfileInfoAddressCity,
            Placeholder = TxtProfileInfoAddressCity,
            Value = city
        };

        _streetCell = new()
        {
            Title = TxtProfileInfoAddressStreet,
            Placeholder = TxtProfileInfoAddressStreet,
            Value = street
        };

        _houseNumberCell = new()
        {
            Title = TxtProfileInfoHouseNumber,
            Placeholder = TxtProfileInfoHouseNumber,
            Value = houseNumber
        };

        _poBoxCell = new()
        {
            Title = TxtProfileInfoAddressPoBox,
            Placeholder = TxtGeneralOptional,
            Value = poBox,
            ShowSeparator = false,
        };
        List<BaseCell> addressCells = new()
        {
            _countryCell,
            _zipCodeCell,
            _cityCell,
            _streetCell,
            _houseNumberCell,
            _poBoxCell
        };

        // In installer mode the bare cells are returned so CreateCompanyDetailItems can append
        // them inside the company group. End users get them wrapped in their own address group.
        return _isInstaller ? addressCells : CreateCellsGroup(addressCells, TxtProfileInfoPersonalAddressTitle, false, true, false, true);
    }

    private List<BaseCell> CreateCompanyDetailItems(CompanyProfile companyProfile)
    {
        _companyNameCell = new()
        {
            Title = TxtProfileInfoCompanyName,
            Placeholder = TxtProfileInfoCompanyName,
            Value = companyProfile.CompanyName,
        };

        // The VAT number is read-only and is never copied back from the cell. The updated company
        // copy keeps the loaded VatNumber through the deep copy.
        _companyVatNumberCell = new()
        {
            Title = TxtProfileInfoCompanyVat,
            Value = companyProfile.VatNumber,
            IsReadOnly = true
        };

        _companyEmailCell = new()
        {
            Title = TxtProfileInfoCompanyEmail,
            Placeholder = TxtProfileInfoCompanyEmail,
            Value = companyProfile.Email,
        };

        _companyPhoneNumberCell = new()
        {
            Title = TxtProfileInfoCompanyPhoneNumber,
            Placeholder = TxtGeneralOptional,
            Value = companyProfile.PhoneNumber
        };

        List<BaseCell> companyDetailsCells = new()
        {
            _companyNameCell,
            _companyVatNumberCell,
            _companyEmailCell,
            _companyPhoneNumberCell
        };
        companyDetailsCells.AddRange(CreateAddressItems(companyProfile?.Address?.Country, companyProfile?.Address?.City?.PostalCode, companyProfile?.Address?.City?.Name, companyProfile?.Address?.Street, companyProfile?.Address?.HouseNumber, companyProfile?.Address?.PoBox));
        return CreateCellsGroup(companyDetailsCells, TxtProfileInfoCompanyDetailsTitle, false, true, false, true);
    }

    /// <summary>
    /// The current code goes to the country selection page and comes back through OnNavigatedTo. It
    /// is taken from _selectedCountry first, then from the cell's loaded country, and is otherwise
    /// null.
    /// </summary>
    private Task OnChooseCountryAsync(Country country)
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedCountryCodeParameter, _selectedCountry?.Code ?? country?.Code ?? null);
        parameters.Add("useModalNavigation", true);
        parameters.Add("animated", true);
        return NavigationService.NavigateAsync(NavigationUrls.ProfileInfoCountrySelection, parameters);
    }

    /// <summary>
    /// The JSON deep copy carries over every field the page does not edit. Only the editable fields
    /// are overwritten from the cells, and the address keeps the loaded address Id. The result is
    /// true when ValuesEqual finds any difference from the loaded profile.
    /// </summary>
    private bool CheckIsUserUpdated()
    {
        _userProfileUpdated = _userProfile.DeepCopyJson();
        _userProfileUpdated.Title = GetSelectedHonorificValue();
        _userProfileUpdated.FirstName = _firstNameCell.Value;
        _userProfileUpdated.LastName = _lastNameCell.Value;
        _userProfileUpdated.PhoneNumber = _phoneNumberCell.Value;
        _userProfileUpdated.Address = CreateAddress(_userProfile.Address?.Id);
        return !_userProfile.ValuesEqual(_userProfileUpdated);
    }

    private async Task<bool> UpdateUserAsync()
    {
        var userResponse = await _userManager.UpdateUserProfileAsync(_userProfileUpdated);
        return userResponse.IsSuccess;
    }

    /// <summary>
    /// In installer mode the address cells map onto the company address, and the user's own address
    /// is carried over unchanged from the copy. A difference in either profile counts as a change.
    /// </summary>
    private bool CheckIsUserOrCompanyUpdated()
    {
        _userProfileUpdated = _userProfile.DeepCopyJson();
        _companyProfileUpdated = _companyProfile.DeepCopyJson();

        _userProfileUpdated.Title = GetSelectedHonorificValue();
        _userProfileUpdated.FirstName = _firstNameCell.Value;
        _userProfileUpdated.LastName = _lastNameCell.Value;
        _userProfileUpdated.PhoneNumber = _phoneNumberCell.Value;

        _companyProfileUpdated.CompanyName = _companyNameCell.Value;
        _companyProfileUpdated.Email = _companyEmailCell.Value;
        _companyProfileUpdated.PhoneNumber = _companyPhoneNumberCell.Value;
        _companyProfileUpdated.Address = CreateAddress(_companyProfile.Address?.Id);

        return !_userProfile.ValuesEqual(_userProfileUpdated) || !_companyProfile.ValuesEqual(_companyProfileUpdated);
    }

    /// <summary>
    /// Both requests start before either is awaited, so they run at the same time. The result is
    /// true only when both succeed, and a false result does not say which one failed.
    /// </summary>
    private async Task<bool> UpdateInstallerAsync()
    {
        var userTask = _userManager.UpdateUserProfileAsync(_userProfileUpdated);
        var companyTask = _userManager.UpdateUserCompanyInfo(_companyProfileUpdated);
        await Task.WhenAll(userTask, companyTask);

        return userTask.Result.IsSuccess && companyTask.Result.IsSuccess;
    }

    /// <summary>
    /// The city id is kept only for Belgium. For example, with code "BE" and a picked id, City.Id
    /// is that id, while with any other code City.Id is null even if an id was picked. Null is
    /// returned only when there is no address id, no city id, no country and every address cell is
    /// null.
    /// </summary>
    private Address CreateAddress(string addressId)
    {
        var cityId = _selectedCountry?.Code?.Equals("BE") == true ? _selectedCityId : null;

        if (addressId == null && cityId == null && _cityCell.Value == null && _zipCodeCell.Value == null && _selectedCountry == null && _houseNumberCell.Value == null && _poBoxCell.Value == null && _streetCell.Value == null)
            return null;

        return new()
        {
            Id = addressId,
            City = new() { Id = cityId, Name = _cityCell.Value, PostalCode = _zipCodeCell.Value },
            Country = _selectedCountry,
            HouseNumber = _houseNumberCell.Value,
            PoBox = _poBoxCell.Value,
            Street = _streetCell.Value
        };
    }

    /// <summary>
    /// Converts the picker's translated label back to its stored key. No selection, or any other
    /// label, gives null, which then becomes the updated Title.
    /// </summary>
    private string GetSelectedHonorificValue()
    {
        var honorific = _honorificCell?.SelectedItem;

        if (honorific != null)
        {
            if (honorific.Equals(TxtGeneralMr))
                return ValueKeyMr;
            else if (honorific.Equals(TxtGeneralMrs))
                return ValueKeyMrs;
        }

        return null;
    }

    /// <summary>
    /// An empty title, or one matching neither key, leaves the picker on its placeholder.
    /// </summary>
    private void SetSelectedHonorificValue(string honorific)
    {
        if (string.IsNullOrEmpty(honorific))
            return;

        if (honorific.Equals(ValueKeyMr))
            _honorificCell.SelectedItem = TxtGeneralMr;
        else if (honorific.Equals(ValueKeyMrs))
            _honorificCell.SelectedItem = TxtGeneralMrs;
    }
    #endregion

    #region Cities

    /// <summary>
    /// Subscribes the search handler to the zip and city cells only, and only to those found
    /// directly in Items. OnDisappearing removes the same subscriptions, so the handler is live
    /// only while the page is visible.
    /// </summary>
    public void OnAppearing()
    {
        foreach (var item in Items.OfType<GroupedListEntryCell>())
        {
            if (item == _zipCodeCell || item == _cityCell)
                item.AddPropertyChanged(ZipCodeOrCityInput_PropertyChanged);
        }
    }

    public void OnDisappearing()
    {
        foreach (var item in Items.OfType<GroupedListEntryCell>())
        {
            if (item == _zipCodeCell || item == _cityCell)
                item.RemovePropertyChanged(ZipCodeOrCityInput_PropertyChanged);
        }
    }

    /// <summary>
    /// Only changes to Value matter. Each one first clears _selectedCityId, so the address stops
    /// pointing at a previously picked city.
    /// </summary>
    private void ZipCodeOrCityInput_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(GroupedListEntryCell.Value))
        {
            _selectedCityId = null;
            var removingCharacters = false;

            if (e is PropertyChangedExtendedEventArgs<string> eArgs)
            {
                // This is true only for a single character deleted from the end. For example,
                // "1000" to "100" gives true, "1000" to "10" gives false because "100" differs
                // from "10", and "100" to "" gives false because the new value is empty.
                removingCharacters = !string.IsNullOrEmpty(eArgs.OldValue) &&
                    !string.IsNullOrEmpty(eArgs.NewValue) &&
                    eArgs.NewValue.Length < eArgs.OldValue.Length &&
                    eArgs.OldValue[..^1].Equals(eArgs.NewValue);
            }

            // The search runs only for Belgium. Either cell's current text is used as the search
            // string.
            if (_selectedCountry != null && _selectedCountry.Code.Equals("BE") && sender is GroupedListEntryCell groupedListCell)
            {
                GetCitiesForBelgium(groupedListCell.Value, removingCharacters);
            }
        }
    }

    /// <summary>
    /// An empty search string just clears the suggestions. Otherwise the search runs off the UI
    /// thread, and its results are applied on the main thread because Items drives the list on
    /// screen.
    /// </summary>
    private void GetCitiesForBelgium(string searchString, bool removingCharacters)
    {
        if (searchString.IsNullOrEmpty())
        {
            Items.RemoveItems(Items.OfType<CitySearchCell>().ToList());
            return;
        }

        Task.Run(() =>
        {
            var cities = _cityCacheManager.SearchCitiesForBelgium(searchString);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (!cities.IsNullOrEmpty())
                {
                    // A single match is picked automatically unless the user is deleting and the
                    // match differs from the input. For example, typing "100" with one match whose
                    // postal code is "1000" fills both cells. Deleting from "1000" to "100" with
                    // that same match leaves the input alone, so deletion can continue.
                    if (cities.Length == 1)
                    {
                        var city = cities.First();
                        if (!removingCharacters || city.PostalCode.Equals(searchString) || city.Name.Equals(searchString))
                        {
                            OnSelectCity(city);
                        }
                    }
                    else
                    {
                        // Suggestions are only ever inserted after the city cell. Removing the old
                        // ones first therefore leaves this index valid, and the new matches appear
                        // in search order directly below the city.
                        var nextIndex = Items.IndexOf(_cityCell) + 1;

                        Items.OfType<CitySearchCell>().ToList().ForEach(c => Items.Remove(c));
                        cities.ForEach(c =>
                        {
                            Items.Insert(nextIndex++, new CitySearchCell()
                            {
                                City = c,
                                CommandOnClick = new LockedCommand<City>(OnSelectCity),
                                SearchString = searchString
                            });
                        });
                    }
                }
                else
                {
                    // With no matches, any earlier suggestions are removed so stale cities are not
                    // offered.
                    RemoveCitiesList();
                }
            });
        });
    }

    /// <summary>
    /// The handler is detached while the cells are filled. Otherwise these assignments would
    /// restart the search and clear the city id that was just set. It is then reattached and the
    /// suggestion cells are removed.
    /// </summary>
    private void OnSelectCity(City city)
    {
        _selectedCityId = city.Id;

        _zipCodeCell.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        _cityCell.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;

        _zipCodeCell.Value = city.PostalCode;
        _cityCell.Value = city.Name;

        _zipCodeCell.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
        _cityCell.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;

        RemoveCitiesList();
    }

    private void RemoveCitiesList()
    {
        var cityCells = Items.OfType<CitySearchCell>().ToList();
        Items.RemoveItems(cityCells);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Bound to the country cell. It opens the country picker modally.
    /// </summary>
    public ICommand CommandChooseCountry { get; }

    #endregion

    #region Translations

    /// <summary>
    /// Each getter translates on every read, and group headers are upper-cased.
    /// </summary>
    public string TxtEmptyListMessage => I18NManager.Translate("profile_info_empty_list_message");
    public string TxtTitle => I18NManager.Translate("account_settings_profile_info");
    public string TxtProfileInfoTitle => I18NManager.Translate("profile_info_title").ToUpper();
    public string TxtProfileInfoPersonalAddressTitle => I18NManager.Translate("profile_info_personal_address_title").ToUpper();
    public string TxtProfileInfoCompanyDetailsTitle => I18NManager.Translate("profile_info_company_details_title").ToUpper();
    public string TxtProfileInfoHonorific => I18NManager.Translate("profile_info_honorific");
    public string TxtProfileInfoFirstName => I18NManager.Translate("profile_info_first_name");
    public string TxtProfileInfoLastName => I18NManager.Translate("profile_info_last_name");
    public string TxtProfileInfoPhoneNumber => I18NManager.Translate("profile_info_phone_number");
    public string TxtProfileInfoAddressCountry => I18NManager.Translate("profile_info_address_country");
    public string TxtProfileInfoAddressZipCode => I18NManager.Translate("profile_info_address_zip_code");
    public string TxtProfileInfoAddressCity => I18NManager.Translate("profile_info_address_city");
    public string TxtProfileInfoAddressStreet => I18NManager.Translate("profile_info_address_street");
    public string TxtProfileInfoHouseNumber => I18NManager.Translate("profile_info_address_house_number");
    public string TxtProfileInfoAddressPoBox => I18NManager.Translate("profile_info_address_po_box");
    public string TxtProfileInfoCompanyName => I18NManager.Translate("profile_info_company_name");
    public string TxtProfileInfoCompanyVat => I18NManager.Translate("profile_info_company_vat");
    public string TxtProfileInfoCompanyVatPlaceholder => I18NManager.Translate("profile_info_company_vat_placeholder");
    public string TxtProfileInfoCompanyEmail => I18NManager.Translate("profile_info_company_email");
    public string TxtProfileInfoCompanyPhoneNumber => I18NManager.Translate("profile_info_company_phone_number");
    public string TxtGeneralOptional => I18NManager.Translate("general_optional");
    public string TxtGeneralChoose => I18NManager.Translate("general_choose");
    public string TxtGeneralMr => I18NManager.Translate("general_mr");
    public string TxtGeneralMrs => I18NManager.Translate("general_mrs");
    public string TxtNoCountriesError => I18NManager.Translate("no_countries_error");

    #endregion
}
