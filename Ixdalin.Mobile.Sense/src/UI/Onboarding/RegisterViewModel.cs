/*
 * Drives the sign-up form for a professional account. SetupProfessionalList builds every input
 * cell, attaches its validators and fills the bound Items collection. Because InitializeAsync
 * creates those cells, it must run before OnAppearing subscribes change handlers to them. Each
 * change on a cell re-queries whether the register command may run. Edits to the zip or city field
 * for country code "BE" search a city cache in the background, then either fill both fields or
 * show a pick list. The country comes from a separate selection page and is applied when
 * navigation returns to this page; submitting sends an InstallerRegistration built from the cell
 * values.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Validators;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using InputCell = Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell;

namespace Ixdalin.Mobile.Sense.UI.Onboarding;

/// <summary>
/// Prism calls the interface members in turn: InitializeAsync creates the cells, OnAppearing and
/// OnDisappearing add and remove handlers, and OnNavigatedTo picks up a country chosen on the
/// selection page.
/// </summary>
internal class RegisterViewModel : BaseViewModel, INavigationAware, IPageLifecycleAware, IInitializeAsync
{
    #region Constructor
    private readonly IUserRegistrationManager _userRegistrationManager;
    private readonly IUrlManager _urlManager;
    private readonly ICodeListManager _codeListManager;
    private readonly ICityCacheManager _cityCacheManager;

    /// <summary>
    /// Set anew by every OnAppearing call and handed unchanged to the country selection page as a
    /// navigation parameter.
    /// </summary>
    private Task _updateBelgianCitiesTask;

    #region Private Cells
    private EntryDescriptionCell _registerPasswordDescriptionCell;
    private SubtitleCell _registerAgreementSubtitle;
    private InputCell _registerProfessionalCompanyName;
    private InputCell _registerProfessionalCompanyEmail;
    private InputCell _registerProfessionalCompanyVAT;
    /// <summary>
    /// The zip and city cells start disabled and are enabled only when UpdateSelectedCountryAsync
    /// finds the chosen country.
    /// </summary>
    private InputCell _registerProfessionalCompanyZip;
    private InputCell _registerProfessionalCompanyCity;
    private InputCell _registerProfessionalCompanyStreetAddress;
    private InputCell _registerProfessionalCompanyHouseNumber;
    private InputCell _registerProfessionalCompanyPoBox;
    private InputCell _registerProfessionalCompanyPhoneNumber;
    private InputCell _registerProfessionalFirstnameCell;
    private InputCell _registerProfessionalLastnameCell;
    private InputCell _registerProfessionalEmailCell;
    private InputCell _registerProfessionalPasswordCell;
    private InputCell _registerProfessionalConfirmPasswordCell;
    private CountrySelectionCell _registerProfessionalCountryCell;
    private CheckboxCell _registerProfessionalTermsAndConditionsCell;
    private CheckboxCell _registerProfessionalPrivacyPolicyCell;
    private ButtonCell _registerProfessionalSubmitButtonCell;
    /// <summary>
    /// Container for the six address cells and the city suggestion list. Only this container is in
    /// _professionalList, so its child cells are subscribed to one by one in OnAppearing.
    /// </summary>
    private CompanyAddressDetailsCell _companyAddressDetailsCell;
    #endregion

    #region List
    /// <summary>
    /// The view binds to this collection; SetupProfessionalList replaces its contents with
    /// _professionalList.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> Items { get; } = new CustomIxdalinObservableCollection<BaseCell>();
    private List<BaseCell> _enduserList;
    private List<BaseCell> _professionalList;

    /// <summary>
    /// Id of a city picked from cache results. Any Value change on the zip or city cell resets it
    /// to null, and it is sent only when the country code is "BE", so a hand-edited address never
    /// carries an old id.
    /// </summary>
    private Guid? _selectedCityId;
    /// <summary>
    /// Stays null until a country code comes back from the selection page and is found in the
    /// country list; CanExecuteRegisterProfessional requires it, and OnRegisterProfessionalAsync
    /// reads its Code without a null check.
    /// </summary>
    private Country _selectedCountry;

    #endregion

    public RegisterViewModel(IBaseViewModelDependencyContainer dependencyContainer,
                            IUserRegistrationManager userRegistrationManager,
                            IUrlManager urlManager,
                            ICodeListManager codeListManager,
                            ICityCacheManager cityCacheManager,
                            IStatusBarManager statusBarManager) : base(dependencyContainer)
    {
        _userRegistrationManager = userRegistrationManager;
        _urlManager = urlManager;
        _codeListManager = codeListManager;
        _cityCacheManager = cityCacheManager;

        // The status bar manager is used only here and is not stored.
        statusBarManager.SetDarkTheme();

        // The CanExecute delegate is only re-evaluated when RaiseCanExecuteChanged is called,
        // which the two property-changed handlers and UpdateSelectedCountryAsync do.
        CommandRegisterProfessional = new LockedAsyncCommand(OnRegisterProfessionalAsync, CanExecuteRegisterProfessional);
        CommandSelectCountry = new LockedAsyncCommand(OnSelectCountryAsync);
    }
    #endregion

    #region Texts
    public string TxtTitle => I18NManager.Translate("register_title");
    public string TxtRegister => I18NManager.Translate("onboarding_register");
    public string TxtRegisterTypeSubtitle => I18NManager.Translate("register_subtitle_type");
    public string TxtRegisterAgreementSubtitle => I18NManager.Translate("register_subtitle_policies");

    public string TxtRegisterFirstname => I18NManager.Translate("register_first_name");
    public string TxtRegisterLastname => I18NManager.Translate("register_last_name");
    public string TxtRegisterEmail => I18NManager.Translate("register_email");
    public string TxtRegisterPassword => I18NManager.Translate("register_password");
    public string TxtRegisterRepeatPassword => I18NManager.Translate("register_repeat_password");
    /// <summary>
    /// Title and body of the password rules, joined by a newline into one text shown under the
    /// password fields.
    /// </summary>
    public string TxtRegisterPasswordWarning => I18NManager.Translate("error_password_warning_title") + "\n" + I18NManager.Translate("error_password_warning_value");

    public string TxtRegisterTermsAndConditions => I18NManager.Translate("general_terms");
    public string TxtRegisterPrivacyPolicy => I18NManager.Translate("general_privacy");

    public string TxtRegisterCompanyName => I18NManager.Translate("register_company_name");
    public string TxtRegisterCompanyEmail => I18NManager.Translate("register_company_email");
    public string TxtRegisterCompanyVAT => I18NManager.Translate("register_company_vat");
    public string TxtRegisterCountry => I18NManager.Translate("register_company_country");
    public string TxtRegisterZipCode => I18NManager.Translate("register_company_zip");
    public string TxtRegisterCity => I18NManager.Translate("register_company_city");
    public string TxtRegisterStreetAddress => I18NManager.Translate("register_company_street");
    public string TxtRegisterHouseNumber => I18NManager.Translate("register_company_no");
    public string TxtRegisterPoBox => I18NManager.Translate("register_company_po_box");
    public string TxtRegisterPhoneNumber => I18NManager.Translate("register_company_phone");
    public string TxtRegisterSelectCountry => I18NManager.Translate("register_country_select");

    public string TxtEndUser => I18NManager.Translate("register_end");
    public string TxtProfessional => I18NManager.Translate("register_professional");

    public string TxtErrorEmail => I18NManager.Translate("error_email");
    public string TxtErrorEmptyField => I18NManager.Translate("error_empty_field");
    public string TxtErrorPasswordLength => I18NManager.Translate("error_password_length_value");
    public string TxtErrorPasswordNoDigits => I18NManager.Translate("error_password_only_digit_value");
    public string TxtErrorPasswordNoSymbols => I18NManager.Translate("error_password_symbol_value");
    public string TxtErrorPasswordNoCapital => I18NManager.Translate("error_password_capital_value");
    public string TxtErrorPasswordConfirmDifferent => I18NManager.Translate("error_confirm_password");
    public string TxtErrorInvalidVAT => I18NManager.Translate("error_company_vat");
    public string TxtErrorCompanyEmail => I18NManager.Translate("error_company_email");

    public string TxtAccountInfo => I18NManager.Translate("register_account_info");
    public string TxtPersonalDetails => I18NManager.Translate("register_personal_details");
    public string TxtCompanyDetails => I18NManager.Translate("register_company_details");

    public string TxtNoCountriesError => I18NManager.Translate("error_no_countries");
    #endregion

    #region Commands
    public LockedAsyncCommand CommandRegisterProfessional { get; }
    public LockedAsyncCommand CommandBack { get; }

    #region Counties, Cities
    public ICommand CommandSelectCountry { get; }

    private bool _showCities;
    /// <summary>
    /// Also copies the value to the address container so its suggestion list shows or hides. The
    /// setter touches _companyAddressDetailsCell, so it only works after SetupProfessionalList.
    /// OnSelectCity, OnSelectCountryAsync and the empty-search branch write the container's flag
    /// directly, which leaves this property's own value as it was.
    /// </summary>
    public bool ShowCities
    {
        get => _showCities;
        private set
        {
            SetProperty(ref _showCities, value);
            _companyAddressDetailsCell.ShowCities = value;
        }
    }
    #endregion
    #endregion

    #region Interface Methods
    //IInitializeAsync
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        try
        {
            // The busy flag is cleared in finally, so it is also reset if building the cells
            // throws.
            IsBusy = true;

            // Cell construction runs on a thread-pool thread; it must finish before OnAppearing,
            // which dereferences the cells and the list it creates.
            await Task.Run(SetupProfessionalList);
        }
        finally
        {
            IsBusy = false;
        }
    }

    //IPageLifeCycle
    public void OnAppearing()
    {
        // Starts the city cache refresh on each appearance; the returned task is later passed to
        // the country selection page.
        _updateBelgianCitiesTask = _cityCacheManager.UpdateLocalJsonFileIfNecessary();

        // Every list cell, including the address container, gets the handler; the address cells
        // sit inside the container rather than in the list, so they are subscribed one by one
        // below.
        _professionalList.ForEach(c => c.PropertyChanged += ProfessionalValues_PropertyChanged);
        _registerProfessionalCompanyZip.PropertyChanged += ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged += ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyStreetAddress.PropertyChanged += ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyHouseNumber.PropertyChanged += ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyPoBox.PropertyChanged += ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyPhoneNumber.PropertyChanged += ProfessionalValues_PropertyChanged;

        // Zip and city get a second handler that runs the city search; OnSelectCity briefly
        // removes only this handler.
        _registerProfessionalCompanyZip.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
    }
    public void OnDisappearing()
    {
        // Undoes exactly what OnAppearing added. Each appearance subscribes again, so without this
        // the handlers would stack up and fire several times per change.
        _professionalList.ForEach(c => c.PropertyChanged -= ProfessionalValues_PropertyChanged);
        _registerProfessionalCompanyZip.PropertyChanged -= ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged -= ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyStreetAddress.PropertyChanged -= ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyHouseNumber.PropertyChanged -= ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyPoBox.PropertyChanged -= ProfessionalValues_PropertyChanged;
        _registerProfessionalCompanyPhoneNumber.PropertyChanged -= ProfessionalValues_PropertyChanged;

        _registerProfessionalCompanyZip.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
    }

    //INavigatedAware
    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        // Only back navigation is handled: the country selection page returns here with the chosen
        // code. Forward navigation and an empty code change nothing.
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            string countryCode = (string)parameters.GetValue<string>(NavigationUrlParameters.SelectedCountryCodeParameter);
            if (!string.IsNullOrEmpty(countryCode))
            {
                await UpdateSelectedCountryAsync(countryCode);
            }
        }
    }
    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }
    #endregion

    #region Country Selection
    /// <summary>
    /// Loads the full country list and looks up the given code. On a match it stores the country,
    /// shows its name, enables the zip and city fields and clears the old address. Otherwise it
    /// reports an error, including when the call succeeded but the code was not in the list.
    /// </summary>
    public async Task UpdateSelectedCountryAsync(string countryCode)
    {
        Country country;

        IsBusy = true;

        Response<List<Country>> countriesResult = await _codeListManager.GetCountriesAsync();
        // Short-circuiting makes the lookup run only on a successful, non-empty result; the
        // assignment inside the condition keeps the matched country for the block below.
        if (countriesResult.IsSuccess && !countriesResult.Result.IsNullOrEmpty() && (country = countriesResult.Result.FirstOrDefault(c => c.Code == countryCode)) != null)
        {
            _selectedCountry = country;
            _registerProfessionalCountryCell.Value = country.Name;
            _registerProfessionalCountryCell.Placeholder = TxtRegisterCountry;

            _registerProfessionalCompanyZip.IsEnabled = true;
            _registerProfessionalCompanyZip.IsEntryEnabled = true;

            _registerProfessionalCompanyCity.IsEnabled = true;
            _registerProfessionalCompanyCity.IsEntryEnabled = true;

            // Country is now set, so the command may become runnable. Clearing zip and city below
            // fires their change handlers, which raise this again. For "BE" a null value also
            // reaches GetCitiesForBelgium, which clears and hides the suggestions.
            CommandRegisterProfessional.RaiseCanExecuteChanged();

            // Address parts from a previous country are dropped, but the phone number is kept.
            _registerProfessionalCompanyZip.Value = null;
            _registerProfessionalCompanyCity.Value = null;
            _registerProfessionalCompanyStreetAddress.Value = null;
            _registerProfessionalCompanyHouseNumber.Value = null;
            _registerProfessionalCompanyPoBox.Value = null;
        }
        else
        {
            // Called with whatever Message and ErrorCode the response carries, even when only the
            // code lookup failed.
            HandleError(countriesResult.Message, countriesResult.ErrorCode);
        }

        IsBusy = false;
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Creates every cell and sets the display order. It reads CommandSelectCountry and
    /// CommandRegisterProfessional, so the constructor must have built those commands first.
    /// </summary>
    private void SetupProfessionalList()
    {
        _registerProfessionalFirstnameCell = new InputCell
        {
            Placeholder = TxtRegisterFirstname,
            ReturnType = ReturnType.Next
        };
        // Each required field gets a NotNullOrEmptyValidator; further validators on a cell add
        // format rules under the same IsValid flag.
        _registerProfessionalFirstnameCell.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalLastnameCell = new InputCell
        {
            Placeholder = TxtRegisterLastname,
            ReturnType = ReturnType.Next
        };
        _registerProfessionalLastnameCell.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalEmailCell = new InputCell
        {
            Placeholder = TxtRegisterEmail,
            KeyboardType = Keyboard.Email,
            ReturnType = ReturnType.Next
        };
        _registerProfessionalEmailCell.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });
        _registerProfessionalEmailCell.Validators.Add(new EmailValidator { Error = TxtErrorEmail });

        _registerProfessionalPasswordCell = new InputCell
        {
            Placeholder = TxtRegisterPassword,
            ReturnType = ReturnType.Next,
            IsPassword = true
        };
        _registerProfessionalPasswordCell.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });
        // Bounds are 8 and 500 characters; together with the next three validators the password
        // must also hold a digit, a symbol and a capital.
        _registerProfessionalPasswordCell.Validators.Add(new LengthValidator(8, 500) { Error = TxtErrorPasswordLength });
        _registerProfessionalPasswordCell.Validators.Add(new HasOneDigitValidator { Error = TxtErrorPasswordNoDigits });
        _registerProfessionalPasswordCell.Validators.Add(new HasOneSymbolValidator { Error = TxtErrorPasswordNoSymbols });
        _registerProfessionalPasswordCell.Validators.Add(new HasOneUpperCaseValidator { Error = TxtErrorPasswordNoCapital });

        _registerProfessionalConfirmPasswordCell = new InputCell
        {
            Placeholder = TxtRegisterRepeatPassword,
            ReturnType = ReturnType.Next,
            IsPassword = true
        };
        _registerProfessionalConfirmPasswordCell.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });
        // The lambda reads the password cell's Value each time it validates, so it compares
        // against the password as it is then, not as it was when the cell was created.
        _registerProfessionalConfirmPasswordCell.Validators.Add(new CompareValidator<string>(x => x == _registerProfessionalPasswordCell.Value) { Error = TxtErrorPasswordConfirmDifferent });

        // Checkbox links come from the URL manager; both boxes must be checked before the register
        // command can run.
        _registerProfessionalTermsAndConditionsCell = new CheckboxCell
        {
            Title = TxtRegisterTermsAndConditions,
            Url = _urlManager.GetTermsAndConditionsUrl(),
            TextColor = SenseColors.IxdalinBlue
        };
        _registerProfessionalPrivacyPolicyCell = new CheckboxCell
        {
            Title = TxtRegisterPrivacyPolicy,
            Url = _urlManager.GetPrivacyPolicyUrl(),
            TextColor = SenseColors.IxdalinBlue
        };

        _registerProfessionalCompanyName = new InputCell
        {
            Placeholder = TxtRegisterCompanyName,
            ReturnType = ReturnType.Next
        };
        _registerProfessionalCompanyName.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalCompanyEmail = new InputCell
        {
            Placeholder = TxtRegisterCompanyEmail,
            ReturnType = ReturnType.Next,
            KeyboardType = Keyboard.Email
        };
        _registerProfessionalCompanyEmail.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });
        _registerProfessionalCompanyEmail.Validators.Add(new EmailValidator { Error = TxtErrorCompanyEmail });

        _registerProfessionalCompanyVAT = new InputCell
        {
            Placeholder = TxtRegisterCompanyVAT,
            ReturnType = ReturnType.Done
        };
        _registerProfessionalCompanyVAT.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });
        _registerProfessionalCompanyVAT.Validators.Add(new VatValidator { Error = TxtErrorInvalidVAT });

        // Disabled until a country is found, because the "BE" city search depends on the selected
        // country.
        _registerProfessionalCompanyZip = new InputCell
        {
            Placeholder = TxtRegisterZipCode,
            ReturnType = ReturnType.Next,
            IsEntryEnabled = false,
            IsEnabled = false
        };
        _registerProfessionalCompanyZip.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalCompanyCity = new InputCell
        {
            Placeholder = TxtRegisterCity,
            ReturnType = ReturnType.Next,
            IsEntryEnabled = false,
            IsEnabled = false
        };
        _registerProfessionalCompanyCity.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalCompanyStreetAddress = new InputCell
        {
            Placeholder = TxtRegisterStreetAddress,
            ReturnType = ReturnType.Next
        };
        _registerProfessionalCompanyStreetAddress.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        _registerProfessionalCompanyHouseNumber = new InputCell
        {
            Placeholder = TxtRegisterHouseNumber,
            ReturnType = ReturnType.Next
        };
        _registerProfessionalCompanyHouseNumber.Validators.Add(new NotNullOrEmptyValidator { Error = TxtErrorEmptyField });

        // No validators are attached to the PO box or the phone number.
        _registerProfessionalCompanyPoBox = new InputCell
        {
            Placeholder = TxtRegisterPoBox,
            ReturnType = ReturnType.Next
        };

        _registerProfessionalCompanyPhoneNumber = new InputCell
        {
            Placeholder = TxtRegisterPhoneNumber,
            KeyboardType = Keyboard.Telephone,
            ReturnType = ReturnType.Done
        };

        // Tapping this cell runs CommandSelectCountry, which opens the country selection page.
        _registerProfessionalCountryCell = new CountrySelectionCell
        {
            Placeholder = TxtRegisterSelectCountry,
            CommandTapped = CommandSelectCountry
        };

        // Groups the address cells so they render as one block with the city suggestions.
        _companyAddressDetailsCell = new CompanyAddressDetailsCell
        {
            ZipCodeCell = _registerProfessionalCompanyZip,
            CityCell = _registerProfessionalCompanyCity,
            StreetAddressCell = _registerProfessionalCompanyStreetAddress,
            HouseNumberCell = _registerProfessionalCompanyHouseNumber,
            PoBoxCell = _registerProfessionalCompanyPoBox,
            PhoneNumberCell = _registerProfessionalCompanyPhoneNumber
        };

        // The button's enabled state follows CommandRegisterProfessional's CanExecute.
        _registerProfessionalSubmitButtonCell = new ButtonCell
        {
            Title = TxtRegister,
            CommandOnClick = CommandRegisterProfessional
        };


        _registerPasswordDescriptionCell = new EntryDescriptionCell()
        {
            Text = TxtRegisterPasswordWarning,
            IsVisible = true,
            TextColor = SenseColors.TextLightGrey
        };

        _registerAgreementSubtitle = new SubtitleCell()
        {
            Text = TxtRegisterAgreementSubtitle
        };

        // List order is display order: account info, personal details, company details, address
        // block, agreements, then the submit button.
        _professionalList = new List<BaseCell>
            {
                new TitleCell { Text = TxtTitle },
                new SubtitleCell { Text = TxtAccountInfo },

                _registerProfessionalEmailCell,
                _registerProfessionalPasswordCell,
                _registerProfessionalConfirmPasswordCell,

                _registerPasswordDescriptionCell,

                new SubtitleCell { Text = TxtPersonalDetails },
                _registerProfessionalFirstnameCell,
                _registerProfessionalLastnameCell,

                new SubtitleCell { Text = TxtCompanyDetails},

                _registerProfessionalCompanyName,
                _registerProfessionalCompanyEmail,
                _registerProfessionalCompanyVAT,
                _registerProfessionalCountryCell,
                _companyAddressDetailsCell,

                _registerAgreementSubtitle,

                _registerProfessionalTermsAndConditionsCell,
                _registerProfessionalPrivacyPolicyCell,
                _registerProfessionalSubmitButtonCell
            };

        Items.ReplaceWith(_professionalList);
    }

    /// <summary>
    /// Maps the cell values into an InstallerRegistration and sends it. On success it navigates to
    /// the account-created page with the email. A duplicate-email error is shown on the email cell;
    /// other errors go to HandleError.
    /// </summary>
    private async Task OnRegisterProfessionalAsync()
    {
        IsBusy = true;

        // _selectedCountry is non-null here only because CanExecuteRegisterProfessional requires
        // it; the city id is included only for "BE", otherwise the city is sent as postal code and
        // name.
        InstallerRegistration installerRegistration = new()
        {
            EmailAddress = _registerProfessionalEmailCell.Value,
            Password = _registerProfessionalPasswordCell.Value,
            RepeatPassword = _registerProfessionalConfirmPasswordCell.Value,
            FirstName = _registerProfessionalFirstnameCell.Value,
            LastName = _registerProfessionalLastnameCell.Value,

            CompanyName = _registerProfessionalCompanyName.Value,
            CompanyEmailAddress = _registerProfessionalCompanyEmail.Value,
            Vat = _registerProfessionalCompanyVAT.Value,
            Phone = _registerProfessionalCompanyPhoneNumber.Value,

            TermsChecked = _registerProfessionalTermsAndConditionsCell.IsChecked,
            PrivacyChecked = _registerProfessionalPrivacyPolicyCell.IsChecked,
            Address = new Address
            {
                Country = _selectedCountry,
                City = new City
                {
                    Id = _selectedCountry.Code.Equals("BE") ? _selectedCityId : null,
                    PostalCode = _registerProfessionalCompanyZip.Value,
                    Name = _registerProfessionalCompanyCity.Value
                },
                Street = _registerProfessionalCompanyStreetAddress.Value,
                HouseNumber = _registerProfessionalCompanyHouseNumber.Value,
                PoBox = _registerProfessionalCompanyPoBox.Value
            }
        };

        // The busy flag is cleared after either branch below.
        var response = await _userRegistrationManager.RegisterInstallerAsync(installerRegistration);
        if (response.IsSuccess)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add(NavigationUrlParameters.AccountCreatedParameter, _registerProfessionalEmailCell.Value);
            await NavigationService.NavigateAsync(NavigationUrls.AccountCreated, navigationParams);
        }
        else
        {
            // The error code is checked for null first, so responses without a code fall through
            // to HandleError.
            if (response.ErrorCode is not null && response.ErrorCode.Equals(IoTDataErrorConstants.EmailAlreadyExists))
            {
                // Marking the cell invalid also makes CanExecuteRegisterProfessional false until
                // the email cell validates again.
                _registerProfessionalEmailCell.IsValid = false;
                _registerProfessionalEmailCell.ErrorText = response.Message;
            }
            else
            {
                HandleError(response.Message, response.ErrorCode);
            }
        }

        IsBusy = false;
    }

    /// <summary>
    /// Sends the current country code when one is set, the cache refresh task and a styling flag to
    /// the country selection page; the chosen code comes back through OnNavigatedTo.
    /// </summary>
    private async Task OnSelectCountryAsync()
    {
        var navigationParameters = new NavigationParameters();
        if (_selectedCountry is not null)
        {
            navigationParameters.Add(NavigationUrlParameters.SelectedCountryCodeParameter, _selectedCountry.Code);
        }

        navigationParameters.Add(NavigationUrlParameters.UpdateBelgianCitiesTask, _updateBelgianCitiesTask);
        navigationParameters.Add(NavigationUrlParameters.IsIxdalinBlueStyling, true);

        await NavigationService.NavigateAsync(NavigationUrls.CountrySelection, navigationParameters);

        // The suggestion list is cleared and hidden once navigation returns, so suggestions for an
        // earlier country or search are not shown.
        _companyAddressDetailsCell.Cities.Clear();
        _companyAddressDetailsCell.ShowCities = false;
    }

    /// <summary>
    /// Any property change on a form cell can change validity or a checkbox, so the register
    /// command's CanExecute is re-queried.
    /// </summary>
    private void ProfessionalValues_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        CommandRegisterProfessional.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// For Value changes on zip or city, resets the picked city id, detects a single trailing
    /// deletion and, for "BE", starts a city search with the changed cell's text.
    /// </summary>
    private void ZipCodeOrCityInput_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(BaseCell<object>.Value))
        {
            _selectedCityId = null;
            bool removingCharacters = false;

            if (e is PropertyChangedExtendedEventArgs<string> extendedArgs)
            {
                // True only when exactly the last character was removed. Example: old "1000", new
                // "100" gives Substring "100", which equals the new value, so the result is true.
                // Old "1000", new "10" gives "100", which is not "10", so the result is false; a
                // pasted or cleared value is false as well.
                removingCharacters = !string.IsNullOrEmpty(extendedArgs.OldValue) && !string.IsNullOrEmpty(extendedArgs.NewValue) && extendedArgs.NewValue.Length < extendedArgs.OldValue.Length && extendedArgs.OldValue.Substring(0, extendedArgs.OldValue.Length - 1).Equals(extendedArgs.NewValue);
            }

            // The search uses the text of whichever cell changed, so a postal code or a city name
            // can both match.
            if (_selectedCountry is not null && _selectedCountry.Code.Equals("BE") && sender is InputCell inputCell)
            {
                GetCitiesForBelgium(inputCell.Value, removingCharacters);
            }
        }

        // Runs for every property change, not just Value, so validity changes also refresh the
        // command.
        CommandRegisterProfessional.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Runnable only when every input cell is valid, both agreement boxes are checked and a country
    /// has been found.
    /// </summary>
    private bool CanExecuteRegisterProfessional() =>
        _registerProfessionalCompanyName.IsValid &&
        _registerProfessionalCompanyEmail.IsValid &&
        _registerProfessionalCompanyVAT.IsValid &&
        _registerProfessionalCompanyZip.IsValid &&
        _registerProfessionalCompanyCity.IsValid &&
        _registerProfessionalCompanyStreetAddress.IsValid &&
        _registerProfessionalCompanyHouseNumber.IsValid &&
        _registerProfessionalCompanyPoBox.IsValid &&
        _registerProfessionalCompanyPhoneNumber.IsValid &&
        _registerProfessionalFirstnameCell.IsValid &&
        _registerProfessionalLastnameCell.IsValid &&
        _registerProfessionalEmailCell.IsValid &&
        _registerProfessionalPasswordCell.IsValid &&
        _registerProfessionalConfirmPasswordCell.IsValid &&
        _registerProfessionalTermsAndConditionsCell.IsChecked &&
        _registerProfessionalPrivacyPolicyCell.IsChecked &&
        _selectedCountry is not null;

    #region Cities Belgium
    /// <summary>
    /// An empty search clears and hides suggestions at once. Otherwise the cache search runs on a
    /// thread-pool thread and results are applied on the main thread. A single match fills both
    /// fields; several matches become a tappable list; no match clears the list.
    /// </summary>
    private void GetCitiesForBelgium(string searchString, bool removingCharacters)
    {
        if (searchString.IsNullOrEmpty())
        {
            _companyAddressDetailsCell.Cities.Clear();
            _companyAddressDetailsCell.ShowCities = false;
            return;
        }

        Task.Run(() =>
        {
            var cities = _cityCacheManager.SearchCitiesForBelgium(searchString);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (!cities.IsNullOrEmpty())
                {
                    if (cities.Length == 1)
                    {
                        // When only 1 city found, select this city and let him procede.
                        var city = cities.First();
                        // Auto-selecting is skipped while the user deletes characters unless the
                        // text still matches exactly. Example: typing "100" with one match "1000"
                        // selects it and sets zip to "1000". Deleting back to "1000" → "100" gives
                        // removingCharacters true and "1000" ≠ "100", so the deletion is not
                        // undone.
                        if (!removingCharacters || city.PostalCode.Equals(searchString) || city.Name.Equals(searchString))
                        {
                            OnSelectCity(city);
                        }
                    }
                    else
                    {
                        // Each match becomes a CitySearchCell whose command calls OnSelectCity
                        // with that city; the search string goes along with it.
                        _companyAddressDetailsCell.Cities.ReplaceWith(cities.Select(x => new CitySearchCell { City = x, CommandOnClick = new LockedCommand<City>(OnSelectCity), SearchString = searchString }));
                    }
                }
                else
                {
                    _companyAddressDetailsCell.Cities.Clear();
                }

                // Assigned through the property so the view and the container flag both follow
                // whether any suggestions remain.
                ShowCities = !_companyAddressDetailsCell.Cities.IsNullOrEmpty();
            });
        });

    }

    /// <summary>
    /// Writes the city's postal code and name into the fields and records its id. The search
    /// handler is removed while writing so the new values neither start a new search nor reset
    /// _selectedCityId. ProfessionalValues_PropertyChanged stays attached, so the command still
    /// refreshes.
    /// </summary>
    private void OnSelectCity(City city)
    {
        _registerProfessionalCompanyZip.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged -= ZipCodeOrCityInput_PropertyChanged;

        _registerProfessionalCompanyZip.Value = city.PostalCode;
        _registerProfessionalCompanyCity.Value = city.Name;

        _registerProfessionalCompanyZip.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;
        _registerProfessionalCompanyCity.PropertyChanged += ZipCodeOrCityInput_PropertyChanged;

        // Set after the handler is back; a later manual edit of zip or city resets it to null
        // again.
        _selectedCityId = city.Id;

        // Hides and empties the suggestions once a city is chosen, whether by tap or by a single
        // match.
        _companyAddressDetailsCell.ShowCities = false;
        _companyAddressDetailsCell.Cities.Clear();
    }
    #endregion Cities Belgium

    #endregion
}
