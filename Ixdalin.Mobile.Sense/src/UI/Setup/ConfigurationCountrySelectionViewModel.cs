/*
 * View model for a setup step where the user picks a legislation country and unit preferences,
 * with the unit controls chosen by a device type read from settings. InitializeAsync reads the
 * device type and role and loads the cached countries. It asks the device for its current country,
 * builds unit segmented cells from the saved unit preferences, and assembles the item list for
 * that device type. Picking a country updates the dropdown and the country cell. Continue writes
 * the segment indices back into the unit settings, saves them, sends the country code to the
 * device, and navigates on with the same ConfigurationDetails, or shows an error with a retry.
 */
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class ConfigurationCountrySelectionViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
    {
        /// <summary>
        /// Supplies the country list from its cache; it is not queried again after initialization.
        /// </summary>
        private readonly ICodeListManager _codeListManager;
        private readonly IUnitsManager _unitsManager;
        private readonly IConnectionListener _connectionListener;

        /// <summary>
        /// Shared between the item list and the selection handler, so retitling it after a pick
        /// changes the row already on screen; it stays null when the country cache is empty.
        /// </summary>
        private DropDownCell _countryCell;
        /// <summary>
        /// The segmented cells are built once in LoadSetupUnitGroups and the same instances are
        /// placed in Items, so OnContinueAsync reads the user's choices from these fields.
        /// </summary>
        private SetupSegmentedControlCell _flowrateCell;
        private SetupSegmentedControlCell _pressureCell;
        private SetupSegmentedControlCell _temperatureCell;
        private SetupSegmentedControlCell _clockCell;
        private SetupSegmentedControlCell _areaCell;
        private List<Country> _countries = new();
        /// <summary>
        /// Holds the country sent to the device on continue; it is preset during loading and
        /// replaced by OnCountrySelected.
        /// </summary>
        private Country _selectedCountry;
        private ConfigurationDetails _configurationDetails;
        /// <summary>
        /// Loaded from the units manager during initialization, changed in place on continue and
        /// then saved back.
        /// </summary>
        private UnitSettings _unitSettings;
        private DeviceType _selectedDeviceType;
        /// <summary>
        /// Bound through ShowCountriesList; set true to open the country list and false once a
        /// country is picked.
        /// </summary>
        private bool _showCountriesList;
        private CustomIxdalinObservableCollection<BaseCell> _items = new();
        private CustomIxdalinObservableCollection<SetupDropdownItemCell> _dropdownItems = new();
        private SetupStepProgressCell _stepProgress;

        public ConfigurationCountrySelectionViewModel(
            ISetupBaseViewModelDependencyContainer dependencyContainer,
            ICodeListManager codeListManager,
            IUnitsManager unitsManager,
            IConnectionListener connectionListener) : base(dependencyContainer, true)
        {
            _codeListManager = codeListManager;
            _unitsManager = unitsManager;
            _connectionListener = connectionListener;

            CommandShowCountries = new LockedCommand(OnShowCountries);
            CommandSelectCountry = new LockedCommand<SetupDropdownItemCell>(OnCountrySelected);
            CommandContinue = new LockedAsyncCommand(OnContinueAsync);
        }

        public string TxtTitle => I18NManager.Translate("configuration_country_selection_title");

        public string TxtWavesMessage => I18NManager.Translate("configuration_country_selection_message_waves");

        public string TxtSenseMessage => I18NManager.Translate("configuration_country_selection_message_sense");

        public string TxtHealthboxGoMessage => I18NManager.Translate("configuration_country_selection_message_hbgo");

        public string TxtContinue => I18NManager.Translate("define_role_continue");

        public string TxtUnits => I18NManager.Translate("configuration_country_selection_units");

        public string TxtFlowrate => I18NManager.Translate("configuration_country_selection_flowrate_title");

        public string TxtFlowrateCfm => I18NManager.Translate("configuration_country_selection_flowrate_cfm");

        public string TxtFlowrateLs => I18NManager.Translate("configuration_country_selection_flowrate_ls");

        public string TxtFlowrateM3h => I18NManager.Translate("configuration_country_selection_flowrate_m3h");

        public string TxtPressure => I18NManager.Translate("configuration_country_selection_pressure_title");

        public string TxtPressurePa => I18NManager.Translate("configuration_country_selection_pressure_pa");

        public string TxtPressureInwc => I18NManager.Translate("configuration_country_selection_pressure_inwc");

        public string TxtTemperature => I18NManager.Translate("configuration_country_selection_temperature_title");

        public string TxtTemperatureC => I18NManager.Translate("configuration_country_selection_temperature_c");

        public string TxtTemperatureF => I18NManager.Translate("configuration_country_selection_temperature_f");

        public string TxtClock => I18NManager.Translate("configuration_country_selection_clock_title");

        public string TxtClockAmPm => I18NManager.Translate("configuration_country_selection_clock_am_pm");

        public string TxtClock24Hour => I18NManager.Translate("configuration_country_selection_clock_24_hour");

        public string TxtOther => I18NManager.Translate("configuration_country_selection_other");

        public string TxtArea => I18NManager.Translate("configuration_country_selection_area_title");

        public string TxtAreaM2 => I18NManager.Translate("configuration_country_selection_area_m2");

        public string TxtAreaFt2 => I18NManager.Translate("configuration_country_selection_area_ft2");

        public ICommand CommandShowCountries { get; }

        public ICommand CommandSelectCountry { get; }

        public ICommand CommandContinue { get; }

        /// <summary>
        /// Computed from _selectedDeviceType, so InitializeAsync raises a change for it once the
        /// device type is parsed; any other device type yields an empty message.
        /// </summary>
        public string TxtMessage
        {
            get
            {
                return _selectedDeviceType switch
                {
                    DeviceType.Waves => TxtWavesMessage,
                    DeviceType.Sense => TxtSenseMessage,
                    DeviceType.HealthBoxGo => TxtHealthboxGoMessage,
                    _ => string.Empty
                };
            }
        }

        public bool ShowCountriesList
        {
            get => _showCountriesList;
            set => SetProperty(ref _showCountriesList, value);
        }

        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public CustomIxdalinObservableCollection<SetupDropdownItemCell> DropdownItems
        {
            get => _dropdownItems;
            set => SetProperty(ref _dropdownItems, value);
        }

        public SetupStepProgressCell StepProgress
        {
            get => _stepProgress;
            private set => SetProperty(ref _stepProgress, value);
        }

        /// <summary>
        /// The order of steps matters: _configurationDetails must be set before LoadCountriesAsync,
        /// which queries its device. _unitSettings must load before LoadSetupUnitGroups. Both must
        /// run before the Load*Items methods, which place the cells they create.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            IsBusy = true;
            var deviceTypeString = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
            // If the stored string does not parse, TryParse leaves _selectedDeviceType at the
            // enum's default value.
            Enum.TryParse(deviceTypeString, out _selectedDeviceType);
            _connectionListener.SuppressEvents();
            RaisePropertyChanged(nameof(TxtMessage));
            _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

            var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // A role string that fails to parse gives the default RoleTypeEnum, which is then
            // shown in StepProgress.
            Enum.TryParse(roleType, out RoleTypeEnum userRoleType);

            _countries = _codeListManager.GetLegislationCountriesFromCache();
            // With an empty or null cache no device query is made, and _countryCell and
            // _selectedCountry stay unset.
            if (!_countries.IsNullOrEmpty())
            {
                await LoadCountriesAsync();
            }

            _unitSettings = _unitsManager.GetUnitPreferences();
            LoadSetupUnitGroups();

            // Unlisted device types leave Items unchanged.
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves:
                    Items.ReplaceWith(LoadWavesItems());
                    break;

                case DeviceType.Sense:
                    Items.ReplaceWith(LoadSenseItems());
                    break;

                case DeviceType.HealthBoxGo:
                    Items.ReplaceWith(LoadHealthBoxGoItems());
                    break;
            }

            // The progress cell takes its device type from the configuration's device, not from
            // the value parsed out of settings.
            StepProgress = new SetupStepProgressCell
            {
                CurrentStep = ConfigurationStepsEnum.CountrySelection,
                UserRole = userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType
            };
            IsBusy = false;
        }

        private void OnShowCountries()
        {
            ShowCountriesList = true;
        }

        /// <summary>
        /// Keeps a single selected entry: every dropdown item is cleared before the tapped one is
        /// marked, and the "OTH" entry is a Country like the others, so it can be picked too.
        /// </summary>
        private void OnCountrySelected(SetupDropdownItemCell countryCell)
        {
            _selectedCountry = countryCell.Item as Country;
            foreach (var item in DropdownItems)
            {
                item.IsSelected = false;
            }

            countryCell.IsSelected = true;
            // Copies the picked name onto the collapsed dropdown row before the list is closed.
            _countryCell.Title = countryCell.Title;
            ShowCountriesList = false;
        }

        /// <summary>
        /// The country is stored on the configuration before the device call, so it is already set
        /// there even when the call fails.
        /// </summary>
        private async Task OnContinueAsync()
        {
            IsBusy = true;
            _configurationDetails.Country = _selectedCountry;
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves:
                case DeviceType.HealthBoxGo:
                    // Each segment index is cast straight to the enum, so the order of
                    // SegmentsTitles must match the enum's numeric values. For example, tapping
                    // the third flowrate segment gives index 2, stored as (FlowrateEnum)2, the
                    // value whose title LoadSetupUnitGroups placed third.
                    _unitSettings.Flowrate = (FlowrateEnum) _flowrateCell.ActiveSegmentIndex;
                    _unitSettings.Pressure = (PressureEnum) _pressureCell.ActiveSegmentIndex;
                    _unitSettings.Temperature = (TemperatureEnum) _temperatureCell.ActiveSegmentIndex;
                    _unitSettings.Clock = (ClockEnum) _clockCell.ActiveSegmentIndex;
                    break;
                
                // Sense devices have no flowrate or pressure cells, so those settings keep their
                // loaded values.
                case DeviceType.Sense:
                    _unitSettings.Area = (AreaEnum) _areaCell.ActiveSegmentIndex;
                    _unitSettings.Temperature = (TemperatureEnum) _temperatureCell.ActiveSegmentIndex;
                    _unitSettings.Clock = (ClockEnum) _clockCell.ActiveSegmentIndex;
                    break;
            }
            // Unit preferences are saved locally before the device update, so they persist even if
            // that update fails.
            _unitsManager.SaveUnitPreferences(_unitSettings);
            var response = await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationLegislationCountryAsync(_selectedCountry.Code);
            
            if (!response.IsSuccess)
            {
                // The retry action is this same method, so a retry reapplies the units and resends
                // the country; IsBusy is cleared because the error path returns early.
                HandleError(funcTryAgain: OnContinueAsync, responses: new Response[] { response });
                IsBusy = false;
                return;
            }

            IsBusy = false;
            // The same ConfigurationDetails instance, now holding the country, is handed to the
            // location step.
            var nextNavigationParameters = new NavigationParameters { { NavigationUrlParameters.ConfigurationDetails, _configurationDetails } };
            await NavigationService.NavigateAsync(NavigationUrls.ConfigurationLocation, nextNavigationParameters);
        }

        /// <summary>
        /// On failure the error is shown without a retry and an empty string is returned, which
        /// LoadCountriesAsync treats as "no current country".
        /// </summary>
        private async Task<string> GetCurrentLegislationCountryCode()
        {
            var response = await _configurationDetails.Device.ConfigurationManager.GetGlobalConstellationLegislationCountryCodeAsync();
            
            if (response.IsSuccess)
            {
                return response.Result;
            }

            HandleError(responses: new Response[] { response });
            
            return string.Empty;
        }
        
        private async Task LoadCountriesAsync()
        {
            var currentLegislationCountry = await GetCurrentLegislationCountryCode();
            // An empty device answer falls back to the cached country whose code is "BE"; First
            // throws if the cache holds no such country.
            currentLegislationCountry = string.IsNullOrEmpty(currentLegislationCountry) ? _countries.First(c => c.Code.Equals("BE")).Code : currentLegislationCountry;
            // Each cached country becomes a dropdown row bound to the select command, and only
            // rows whose code equals the device's current code start selected.
            var countriesCells = _countries.Select(e => new SetupDropdownItemCell
            {
                Title = e.Name,
                CommandOnClick = CommandSelectCountry,
                Item = e,
                IsSelected = e.Code.Equals(currentLegislationCountry)
            }).ToList();
                
            // The "OTH" entry is built locally, appended last and never preselected, so it appears
            // only as a manual choice.
            var otherCountry = new Country { Code = "OTH", Name = TxtOther };
            countriesCells.Add(new SetupDropdownItemCell
            {
                Title = otherCountry.Name,
                CommandOnClick = CommandSelectCountry,
                Item = otherCountry
            });

            DropdownItems.ReplaceWith(countriesCells);
            // If the device code matches no cached country, no row is marked selected and the
            // first cached country becomes the default. For example, a device code absent from the
            // cache leaves every IsSelected false while _selectedCountry is the first list entry.
            var cell = countriesCells.FirstOrDefault( c => c.IsSelected);
            if (cell is not null)
            {
                _selectedCountry = cell.Item as Country;
            }
            else
            {
                _selectedCountry = countriesCells.First().Item as Country;
            }

            // The collapsed row shows the preselected country's name and opens the full list when
            // tapped.
            _countryCell = new DropDownCell
            {
                Title = _selectedCountry.Name,
                CommandOnClick = CommandShowCountries
            };
        }
        
        /// <summary>
        /// Each cell starts on the segment whose index equals the saved enum value, the reverse of
        /// the cast in OnContinueAsync. Waves and HealthBoxGo get flowrate and pressure cells,
        /// Sense gets an area cell, and every device type gets temperature and clock.
        /// </summary>
        private void LoadSetupUnitGroups()
        {
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves:
                case DeviceType.HealthBoxGo:
                    _flowrateCell = new SetupSegmentedControlCell
                    {
                        Title = TxtFlowrate,
                        ActiveSegmentIndex = (int)_unitSettings.Flowrate,
                        SegmentsTitles = new()
                        {
                            TxtFlowrateCfm,
                            TxtFlowrateLs,
                            TxtFlowrateM3h,
                        },
                    };
                    _pressureCell = new SetupSegmentedControlCell
                    {
                        Title = TxtPressure,
                        ActiveSegmentIndex = (int)_unitSettings.Pressure,
                        SegmentsTitles = new()
                        {
                            TxtPressurePa,
                            TxtPressureInwc,
                        },
                    };
                    break;
                
                case DeviceType.Sense:
                    _areaCell = new SetupSegmentedControlCell
                    {
                        Title = TxtArea,
                        ActiveSegmentIndex = (int)_unitSettings.Area,
                        SegmentsTitles = new()
                        {
                            TxtAreaM2,
                            TxtAreaFt2,
                        },
                    };
                    break;
            }

            // Temperature and clock are built for any device type, even one that matches no case
            // above.
            _temperatureCell = new SetupSegmentedControlCell
            {
                Title = TxtTemperature,
                ActiveSegmentIndex = (int)_unitSettings.Temperature,
                SegmentsTitles = new()
                {
                    TxtTemperatureC,
                    TxtTemperatureF,
                },
            };
            
            _clockCell = new SetupSegmentedControlCell
            {
                Title = TxtClock,
                ActiveSegmentIndex = (int)_unitSettings.Clock,
                SegmentsTitles = new()
                {
                    TxtClockAmPm,
                    TxtClock24Hour,
                },
            };
        }

        /// <summary>
        /// The list order is the on-screen order: country row, units subheader, then the unit
        /// controls.
        /// </summary>
        private List<BaseCell> LoadWavesItems()
        {
            return new List<BaseCell>
            {
                _countryCell,
                new SetupStyleableLabelCell
                {
                    Text = TxtUnits,
                    TextStyle = SetupLabelStyleEnum.Subheader,
                    ShowSeparator = true
                },
                _flowrateCell,
                _pressureCell,
                _temperatureCell,
                _clockCell
            };
        }
        
        /// <summary>
        /// Sense swaps flowrate and pressure for area; the rest of the layout matches the other
        /// device types.
        /// </summary>
        private List<BaseCell> LoadSenseItems()
        {
            return new List<BaseCell>
            {
                _countryCell,
                new SetupStyleableLabelCell
                {
                    Text = TxtUnits,
                    TextStyle = SetupLabelStyleEnum.Subheader,
                    ShowSeparator = true
                },
                _areaCell,
                _temperatureCell,
                _clockCell
            };
        }
        
        /// <summary>
        /// Same cells and order as the Waves list; both device types share the unit handling in
        /// OnContinueAsync.
        /// </summary>
        private List<BaseCell> LoadHealthBoxGoItems()
        {
            return new List<BaseCell>
            {
                _countryCell,
                new SetupStyleableLabelCell
                {
                    Text = TxtUnits,
                    TextStyle = SetupLabelStyleEnum.Subheader,
                    ShowSeparator = true
                },
                _flowrateCell,
                _pressureCell,
                _temperatureCell,
                _clockCell
            };
        }
    }
}
