/*
 * Shows a Sense device's installation details, with its name as the only editable field, and
 * offers a way into reconfiguration. InitializeAsync finds the device from the passed id and
 * records whether its software version is deprecated. CreateItemsAsync then fetches the details,
 * name and icon and builds four cell groups, and coming back to the page rebuilds them. The name
 * is the only tracked change: the ValuesChanged and ExecuteUpdates overrides compare it and save
 * it, and after a successful save OnNavigatedFrom passes the new name on. The change-configuration
 * command asks for confirmation, starts configuring the device, stores installer role and Sense
 * preferences, and navigates to country selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    internal class SettingsSenseInstallationDetailsViewModel : SettingsBaseViewModelTrackChanges, IInitializeAsync, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Shown in place of an empty country or an occupation of zero.
        /// </summary>
        private const string TxtEmptyIndicator = "-";
        private readonly IDeviceRepository _deviceRepository;
        private readonly IUnitsManager _unitsManager;
        private readonly ISettingsManager _settingsManager;

        private Logic.Managers.Devices.Interfaces.IDevice _device;
        /// <summary>
        /// Name as fetched at the most recent build, used as the baseline for NameChanged. Every
        /// rebuild resets it.
        /// </summary>
        private string _originalName;
        /// <summary>
        /// The only editable cell; its Value is what gets saved and passed back. Every rebuild
        /// replaces it with a new instance.
        /// </summary>
        private GroupedListEntryCell _nameCell;
        /// <summary>
        /// Set once in InitializeAsync. It greys the configuration button and makes the
        /// configuration command do nothing.
        /// </summary>
        private bool _isDeprecatedDeviceVersion = false;
        /// <summary>
        /// Holds the result of the latest ExecuteUpdates, so a later failed save sets it back to
        /// false.
        /// </summary>
        private bool _hasSavedChanges = false;

        public SettingsSenseInstallationDetailsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
                                                         IDeviceRepository deviceRepository,
                                                         IUnitsManager unitsManager,
                                                         ISettingsManager settingsManager) : base(dependencyContainer)
        {
            _deviceRepository = deviceRepository;
            _unitsManager = unitsManager;
            _settingsManager = settingsManager;

            CommandChangeConfiguration = new LockedAsyncCommand(OnChangeConfigurationAsync);
        }

        public ICommand CommandChangeConfiguration { get; }

        public string TxtTitle => I18NManager.Translate("settings_device_details_installation_details");

        public string TxtZoneType => I18NManager.Translate("settings_installation_details_zone_type");

        public string TxtName => I18NManager.Translate("settings_installation_details_name");

        public string TxtCountry => I18NManager.Translate("settings_installation_details_country");

        public string TxtBuildingType => I18NManager.Translate("settings_installation_details_building_type");

        public string TxtSizeZone => I18NManager.Translate("settings_installation_details_size_zone");

        /// <summary>
        /// Evaluated on every read from the current unit preferences. Any area setting other than
        /// SquareMeters yields square feet.
        /// </summary>
        public string TxtSizeZoneUnit => _unitsManager.GetUnitPreferences().Area == Logic.Models.Configuration.AreaEnum.SquareMeters
            ? TxtSquareMeter
            : TxtSquareFeet;

        public string TxtSquareMeter => I18NManager.Translate("settings_installation_details_square_meter");

        public string TxtSquareFeet => I18NManager.Translate("settings_installation_details_square_feet");

        public string TxtOccupation => I18NManager.Translate("settings_installation_details_occupation");

        public string TxtPersons => I18NManager.Translate("settings_installation_details_persons");

        public string TxtPossibilityOpenWindow => I18NManager.Translate("settings_installation_details_possibility_open_window");

        public string TxtChangeConfiguration => I18NManager.Translate("settings_installation_details_change_configuration");

        public string TxtChangeConfigurationMessage => I18NManager.Translate("settings_installation_details_change_configuration_message");

        public string TxtDeviceType => I18NManager.Translate("settings_installation_details_device_type");

        public string TxtWarrantyNumber => I18NManager.Translate("settings_installation_details_warranty_number");

        public string TxtFirmwareVersion => I18NManager.Translate("settings_installation_details_firmware_version");

        public string TxtDeprecatedDescription => I18NManager.Translate("settings_installation_details_deprecated");

        public string TxtGeneralYes => I18NManager.Translate("general_yes");

        public string TxtGeneralNo => I18NManager.Translate("general_no");

        public string TxtEmptyListMessage => I18NManager.Translate("settings_sense_installation_details_empty_list_message");

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);

            // With no device, an error is reported and the empty-list state is shown; no cells are
            // built.
            if (_device == null)
            {
                HandleError(errorCode: "E9000");

                IsEmptyList = true;

                return;
            }

            // Computed before CreateItemsAsync runs, because the description cell, the button
            // colour and the command all read it.
            _isDeprecatedDeviceVersion = _device.Device.IsDeprecatedSoftwareVersion();

            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // The name is passed back only when it differs from the fetched name and the latest
            // save succeeded.
            if (NameChanged() && _hasSavedChanges)
            {
                parameters.Add(NavigationUrlParameters.DeviceName, _nameCell.Value);
            }
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A rebuild on back navigation replaces _nameCell and resets _originalName from a
            // fresh fetch, which drops any unsaved edit.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                await ExecuteSafelyAsync(CreateItemsAsync);
            }
        }

        protected override async Task<bool> ExecuteUpdates()
        {
            // Saves the cell's current text. Success is kept so OnNavigatedFrom knows whether the
            // new name may be passed back.
            var response = await _device.InstallationDetailsManager.UpdateDeviceNameAsync(_nameCell.Value);

            _hasSavedChanges = response.IsSuccess;

            return response.IsSuccess;
        }

        protected override bool ValuesChanged() => NameChanged();

        /// <summary>
        /// Returns false while _originalName is null or empty, for example before a successful
        /// build. Otherwise the comparison is case-sensitive: an original name "Living" and a cell
        /// value "living" count as changed.
        /// </summary>
        private bool NameChanged() => !string.IsNullOrEmpty(_originalName) && !_originalName.Equals(_nameCell.Value);

        private async Task CreateItemsAsync()
        {
            // The cast requires the device's manager to implement
            // ISenseInstallationDetailsManager, otherwise an InvalidCastException is thrown. The
            // three requests run one after another.
            var installationDetailsResponse = await ((ISenseInstallationDetailsManager)_device.InstallationDetailsManager).GetInstallationDetailsAsync();
            var nameResponse = await _device.InstallationDetailsManager.GetDeviceNameAsync();
            var iconResponse = await _device.InstallationDetailsManager.GetDeviceIconAsync();

            // The `is var` patterns always match, so the null checks do the filtering. All three
            // responses must succeed and carry data.
            if (installationDetailsResponse.IsSuccess && installationDetailsResponse.Result is SenseInstallationDetails installationDetails &&
                nameResponse.IsSuccess && nameResponse.Result is var deviceName && deviceName != null &&
                iconResponse.IsSuccess && iconResponse.Result is var iconString && iconString != null)
            {
                // The baseline is set before the name cell is built, so both start out equal and
                // NameChanged returns false.
                _originalName = deviceName;

                var items = new List<BaseCell>();

                // Show deprecated description
                if (_isDeprecatedDeviceVersion)
                {
                    items.Add(new GroupedListDescriptionCell { Description = TxtDeprecatedDescription, HasSmallTopSpacing = true });
                }

                // The order of these calls sets the order on screen, below the deprecated
                // description when it is present.
                items.AddRange(CreateInstallationDetailsGroup(installationDetails, deviceName, iconString));
                items.AddRange(CreateChangeConfigurationGroup());
                items.AddRange(CreateTypeAndWarrantyGroup(installationDetails));
                items.AddRange(CreateFirmwareVersionGroup(installationDetails));

                Items.ReplaceWith(items);
            }
            else
            {
                // The existing Items are not cleared here; the empty-list state is switched on
                // alongside them.
                HandleError(responses: new Response[] { installationDetailsResponse, nameResponse, iconResponse });

                IsEmptyList = true;
            }
        }

        private List<BaseCell> CreateInstallationDetailsGroup(SenseInstallationDetails installationDetails, string deviceName, string iconString)
        {
            var zoneTypeCell = new GroupedListZoneTypeCell
            {
                Title = TxtZoneType,
                ZoneName = I18NManager.Translate(installationDetails.RoomType.GetZoneNameTranslationKey()),
                IconString = iconString
            };

            // Kept in a field because ValuesChanged, ExecuteUpdates and OnNavigatedFrom all read
            // its Value.
            _nameCell = new GroupedListEntryCell
            {
                Title = TxtName,
                Value = deviceName,
                MaxLength = Constants.Constants.MaxDeviceNameLength
            };

            var countryCell = new GroupedListButtonCell
            {
                Title = TxtCountry,
                Subtitle = installationDetails.Country.IsNullOrEmpty() ? TxtEmptyIndicator : installationDetails.Country,
                ShowRightArrow = false
            };

            var buildingTypeCell = new GroupedListButtonCell
            {
                Title = TxtBuildingType,
                Subtitle = installationDetails.BuildingType.GetDescription(),
                ShowRightArrow = false
            };

            var unitPreferences = _unitsManager.GetUnitPreferences();

            var zoneSizeCell = new GroupedListButtonCell
            {
                Title = TxtSizeZone,
                Subtitle = installationDetails.ZoneSizeToString(unitPreferences.Area) + TxtSizeZoneUnit,
                ShowRightArrow = false
            };

            var occupationCell = new GroupedListButtonCell
            {
                Title = TxtOccupation,
                Subtitle = installationDetails.Occupation == 0
                    ? TxtEmptyIndicator
                    : $"{installationDetails.OccupationToString()} {TxtPersons}",
                ShowRightArrow = false
            };

            var possibilityOpenWindowCell = new GroupedListButtonCell
            {
                Title = TxtPossibilityOpenWindow,
                Subtitle = installationDetails.VentilationPossible ? TxtGeneralYes : TxtGeneralNo,
                ShowRightArrow = false
            };

            // All seven cells form one group, in the order listed.
            return CreateCellsGroup(new List<BaseCell>
                {
                    zoneTypeCell, _nameCell, countryCell, buildingTypeCell, zoneSizeCell, occupationCell, possibilityOpenWindowCell
                },
                null, true, true);
        }

        private List<BaseCell> CreateChangeConfigurationGroup()
        {
            var changeConfigurationCell = new GroupedListButtonCell
            {
                Title = TxtChangeConfiguration,
                TitleColor = _isDeprecatedDeviceVersion
                    ? SenseColors.LightGreyBackground
                    : SenseColors.BlueForeground,
                CommandOnClick = CommandChangeConfiguration,
                ShowRightArrow = false
            };

            return CreateCellsGroup(new List<BaseCell> { changeConfigurationCell }, null, false, true);
        }

        private List<BaseCell> CreateTypeAndWarrantyGroup(SenseInstallationDetails installationDetails)
        {
            // Device type and warranty number are shown exactly as received, with no empty
            // indicator.
            var deviceTypeCell = new GroupedListButtonCell
            {
                Title = TxtDeviceType,
                Subtitle = installationDetails.DeviceType,
                ShowRightArrow = false
            };

            var warrantyNumberCell = new GroupedListButtonCell
            {
                Title = TxtWarrantyNumber,
                Subtitle = installationDetails.WarrantyNumber,
                ShowRightArrow = false
            };

            return CreateCellsGroup(new List<BaseCell> { deviceTypeCell, warrantyNumberCell }, null, false, true);
        }

        private List<BaseCell> CreateFirmwareVersionGroup(SenseInstallationDetails installationDetails)
        {
            var firmwareVersionCell = new GroupedListButtonCell
            {
                Title = TxtFirmwareVersion,
                Subtitle = installationDetails.FirmWareVersion,
                ShowRightArrow = false
            };

            return CreateCellsGroup(new List<BaseCell> { firmwareVersionCell }, null, false, true);
        }

        private async Task OnChangeConfigurationAsync()
        {
            // Don't make configuration changes to deprecated devices
            if (_isDeprecatedDeviceVersion)
            {
                return;
            }

            // The dialog returns true only when the OK button is chosen; Cancel leaves the device
            // and the preferences untouched.
            var reconfigure = await PageDialogService.DisplayAlertAsync(TxtChangeConfiguration, TxtChangeConfigurationMessage, TxtOk, TxtCancel);

            if (reconfigure)
            {
                var configurationDetails = new ConfigurationDetails { Device = _device };
                // Configuring is started on the device before any preference is written or the
                // page navigates.
                _device.ConfigurationManager.StartConfiguringDevice();

                // These values are stored before navigating, so they are already set when the
                // country selection page opens.
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, RoleTypeEnum.Installer.ToString());
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, DeviceType.Sense.ToString());
                _settingsManager.SetSettingValue(PreferenceConstants.IsReconfiguringSense, true);

                var navigationParameters = new NavigationParameters
                {
                    { NavigationUrlParameters.ConfigurationDetails, configurationDetails }
                };

                // The device travels to the configuration flow inside ConfigurationDetails.
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, navigationParameters);
            }
        }
    }
}
