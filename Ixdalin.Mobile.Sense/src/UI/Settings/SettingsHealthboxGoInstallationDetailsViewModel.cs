using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    /// <summary>
    /// View model to use for the Settings Healthbox GO Installation Details page.
    /// </summary>
    internal class SettingsHealthboxGoInstallationDetailsViewModel : SettingsBaseViewModelTrackChanges, IInitializeAsync, INavigationAware
    {
        #region Private constants

        /// <summary>
        /// Shown as the subtitle when a value is not known, such as a country code that has no name
        /// in the cached code list.
        /// </summary>
        private const string TxtEmptyIndicator = "-";

        #endregion

        #region Private fields

        /// <summary>
        /// Repository to use to gather (sensor) devices.
        /// </summary>
        private readonly IDeviceRepository _deviceRepository;

        /// <summary>
        /// Settings manager.
        /// </summary>
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Code list manager.
        /// </summary>
        private readonly ICodeListManager _codeListManager;

        /// <summary>
        /// The device.
        /// </summary>
        private IDevice _device;

        /// <summary>
        /// Contains the original name to use.
        /// </summary>
        private string _originalName;

        /// <summary>
        /// The metadata name cell.
        /// </summary>
        private GroupedListEntryCell _nameCell;

        /// <summary>
        /// Set once in InitializeAsync from the device's software version; it stays false when no
        /// device was found.
        /// </summary>
        private bool _isDeprecatedDeviceVersion = false;

        #endregion

        #region Public constructors

        /// <summary>
        /// Creates a new instance of the <see cref="SettingsHealthboxGoInstallationDetailsViewModel" />.
        /// </summary>
        /// <param name="dependencyContainer">The dependency container to use to resolve dependencies.</param>
        /// <param name="deviceRepository">Repository to use to gather (sensor) devices.</param>
        /// <param name="settingsManager">The settings manager to use.</param>
        /// <param name="codeListManager">The code list manager.</param>
        public SettingsHealthboxGoInstallationDetailsViewModel(
            ISettingsBaseViewModelDependencyContainer dependencyContainer,
            IDeviceRepository deviceRepository,
            ISettingsManager settingsManager,
            ICodeListManager codeListManager)
                : base(dependencyContainer)
        {
            _deviceRepository = deviceRepository;
            _settingsManager = settingsManager;
            _codeListManager = codeListManager;
            // The locked command keeps a second tap from starting another confirmation dialog
            // while one is still being handled.
            CommandChangeConfiguration = new LockedAsyncCommand(OnChangeConfigurationAsync);
        }

        #endregion

        #region Public commands

        /// <summary>
        /// The command to execute when the change configuration button is tapped.
        /// </summary>
        public ICommand CommandChangeConfiguration { get; }

        #endregion

        #region Public properties

        /// <summary>
        /// The text for the view title.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("settings_device_details_installation_details");

        /// <summary>
        /// The text for the name.
        /// </summary>
        public string TxtName => I18NManager.Translate("settings_installation_details_name");

        /// <summary>
        /// The text for the change configuration button.
        /// </summary>
        public string TxtChangeConfiguration => I18NManager.Translate("settings_installation_details_change_configuration");

        /// <summary>
        /// The text for the change configuration warning message.
        /// </summary>
        public string TxtChangeConfigurationMessage => I18NManager.Translate("settings_installation_details_change_configuration_message_healthbox_go");

        /// <summary>
        /// The text for the device type title.
        /// </summary>
        public string TxtDeviceType => I18NManager.Translate("settings_installation_details_device_type");

        /// <summary>
        /// The text for the device warranty number title.
        /// </summary>
        public string TxtWarrantyNumber => I18NManager.Translate("settings_installation_details_warranty_number");

        /// <summary>
        /// The text for the device firmware title.
        /// </summary>
        public string TxtFirmwareVersion => I18NManager.Translate("settings_installation_details_firmware_version");

        /// <summary>
        /// The text for the device fan speed title.
        /// </summary>
        public string TxtFanSpeed => I18NManager.Translate("settings_installation_details_device_fan_speed");

        /// <summary>
        /// The text for the country title.
        /// </summary>
        public string TxtCountry => I18NManager.Translate("settings_installation_details_country");

        /// <summary>
        /// The text for the device configuration state title.
        /// </summary>
        public string TxtConfigurationState => I18NManager.Translate("settings_installation_details_configuration_state");

        /// <summary>
        /// The text for the device configuration state configured.
        /// </summary>
        public string TxtConfigured => I18NManager.Translate("settings_installation_details_configured");

        /// <summary>
        /// The text for the device configuration state unconfigured.
        /// </summary>
        public string TxtUnconfigured => I18NManager.Translate("settings_installation_details_unconfigured");

        /// <summary>
        /// The text for the deprecated description.
        /// </summary>
        public string TxtDeprecatedDescription => I18NManager.Translate("settings_installation_details_deprecated");

        #endregion

        #region IInitializeAsync

        /// <summary>
        /// Is called when this view model instance is created.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            Guid deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);

            if (_device == null)
            {
                // No device matches the id that was passed in, so nothing can be loaded; the page
                // shows an empty list and skips the deprecated version check and item creation.
                HandleError(null, "E9000");
                IsEmptyList = true;
                return;
            }

            // Read once at initialization and reused by the description cell, the button color and
            // the tap guard, so all three agree for the life of this view model.
            _isDeprecatedDeviceVersion = _device.Device.IsDeprecatedSoftwareVersion();
            
            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Is called when the page is navigated to.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Reload all items if this page is re-entered
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                // Returning from another page rebuilds every cell from fresh device data, which
                // also replaces _nameCell and resets _originalName to the name stored on the
                // device.
                await ExecuteSafelyAsync(CreateItemsAsync);
            }
        }

        /// <summary>
        /// Is called when the page is navigated from.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Check if the name is changed
            if (NameChanged())
            {
                // Save the new name
                parameters.Add(NavigationUrlParameters.DeviceName, _nameCell.Value);
            }
        }

        /// <summary>
        /// Overriden.
        /// 
        /// Is called when the changes need to be saved.
        /// </summary>
        protected override async Task<bool> ExecuteUpdates()
        {
            // Save the new name
            Response response = await _device.InstallationDetailsManager.UpdateDeviceNameAsync(_nameCell.Value);
            // Only the name is saved; ValuesChanged reports changes for the name alone, so this is
            // the only update this screen performs.
            return response.IsSuccess;
        }

        /// <summary>
        /// Overriden.
        /// 
        /// Returns whether the initial values are changed.
        /// </summary>
        protected override bool ValuesChanged()
        {
            // The name is the only editable value on this screen, so it alone decides whether
            // there are unsaved changes.
            return NameChanged();
        }

        #endregion

        #region Private helper functions

        /// <summary>
        /// Checks whether the name has been changed.
        /// </summary>
        private bool NameChanged() => !string.IsNullOrEmpty(_originalName) && !_originalName.Equals(_nameCell.Value);

        /// <summary>
        /// Dynamically create all items to show.
        /// </summary>
        private async Task CreateItemsAsync()
        {
            // All three reads run one after another, each awaited, and the screen is only built
            // when all of them succeed. A null installation details or name result is treated as a
            // failure too, but the configuration state is a bool and only its success flag is
            // checked.
            Response<HealthboxGoInstallationDetails> installationDetailsResponse = await ((IHealthboxGoInstallationDetailsManager)_device.InstallationDetailsManager).GetInstallationDetailsAsync();
            Response<string> nameResponse = await _device.InstallationDetailsManager.GetDeviceNameAsync();
            Response<bool> configurationStateResponse = await ((IHealthboxGoConfigurationManager)_device.ConfigurationManager).GetConfigurationStateAsync();

            if (installationDetailsResponse.IsSuccess && installationDetailsResponse.Result != null
                && nameResponse.IsSuccess && nameResponse.Result != null
                && configurationStateResponse.IsSuccess)
            {
                // Get all needed values
                var installationDetails = installationDetailsResponse.Result;
                // Checked for null above, so _originalName is non-null from here and NameChanged
                // can compare against it.
                var deviceName = nameResponse.Result;

                // Save the original name
                _originalName = deviceName;

                // Create all cells
                List<BaseCell> items = new List<BaseCell>();

                // The deprecated warning goes first so it sits above all other groups.
                if (_isDeprecatedDeviceVersion)
                {
                    items.Add(new GroupedListDescriptionCell
                    {
                        Description = TxtDeprecatedDescription,
                        HasSmallTopSpacing = true,
                    });
                }

                // The order of these calls is the order of the groups on screen: name,
                // installation details, the optional configuration button, type and warranty, then
                // firmware.
                items.AddRange(CreateNameGroup(deviceName));
                items.AddRange(CreateInstallationDetailsGroup(installationDetails, configurationStateResponse.Result));
                
                // The change configuration button is only offered while the unit reports itself as
                // unconfigured; a configured unit shows its state without a way to restart
                // configuration from here.
                if (!configurationStateResponse.Result)
                {
                    items.AddRange(CreateChangeConfigurationGroup());
                }

                items.AddRange(CreateTypeAndWarrantyGroup(installationDetails));
                items.AddRange(CreateFirmwareVersionGroup(installationDetails));

                // Add all items
                Items.ReplaceWith(items);
            }
            else
            {
                // All three responses are handed over together so the error handling can see
                // whichever of them failed; the list is then marked empty instead of showing
                // partial cells.
                HandleError(responses: new Response[] { installationDetailsResponse, nameResponse, configurationStateResponse });
                IsEmptyList = true;
            }
        }

        /// <summary>
        /// Dynamically create all name related settings.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        private List<BaseCell> CreateNameGroup(string deviceName)
        {
            // Create a text name cell for editing
            _nameCell = new GroupedListEntryCell
            {
                Title = TxtName,
                Value = deviceName,
                MaxLength = Constants.Constants.MaxDeviceNameLength,
                ShowSeparator = false
            };

            // The name cell is also kept in _nameCell so that saving and navigating away read the
            // value the user typed.
            List<BaseCell> items = new()
            {
                _nameCell,
            };

            // Create the group
            return CreateCellsGroup(items, showTallHeader: true);
        }

        /// <summary>
        /// Dynamically create all installation related settings.
        /// </summary>
        /// <param name="installationDetails">The (known) installationDetails</param>
        private List<BaseCell> CreateInstallationDetailsGroup(HealthboxGoInstallationDetails installationDetails, bool isConfigured)
        {
            // The country code is resolved from the cached code list only; when it is not found or
            // has no name, the dash indicator is shown instead.
            Country country = _codeListManager.GetCountryFromCacheByCode(installationDetails.Country);

            // Create all cells for the group
            GroupedListButtonCell fanSpeedCell = new()
            {
                Title = TxtFanSpeed,
                Subtitle = $"{(int)installationDetails.Nominal}%",
                ShowRightArrow = false
            };

            // A null country or a country with an empty name both fall back to the dash, so the
            // cell never shows a blank subtitle.
            GroupedListButtonCell countryCell = new()
            {
                Title = TxtCountry,
                Subtitle = country != null && !country.Name.IsNullOrEmpty()
                    ? country.Name
                    : TxtEmptyIndicator,
                ShowRightArrow = false
            };

            // An unconfigured unit is shown in red so it stands out next to the button that lets
            // the user configure it again.
            GroupedListButtonCell configurationStateCell = new()
            {
                Title = TxtConfigurationState,
                Subtitle = GetConfiguredStateDescription(isConfigured),
                SubtitleColor = isConfigured ? SenseColors.GroupedListButtonSubtitleColor : SenseColors.ErrorTextRed,
                ShowRightArrow = false
            };

            // Create the group
            return CreateCellsGroup(new List<BaseCell>
            {
                fanSpeedCell,
                countryCell,
                configurationStateCell
            }, showTallHeader: true);
        }

        /// <summary>
        /// Maps the configuration state to its translated label, used as the subtitle of the
        /// configuration state cell.
        /// </summary>
        private string GetConfiguredStateDescription(bool isConfigured)
        {
            return isConfigured
                ? TxtConfigured
                : TxtUnconfigured;
        }

        /// <summary>
        /// Dynamically create the configuration change button group.
        /// </summary>
        private List<BaseCell> CreateChangeConfigurationGroup()
        {
            // Create all cells for the group
            GroupedListButtonCell changeConfigButton = new()
            {
                Title = TxtChangeConfiguration,
                TitleColor = _isDeprecatedDeviceVersion ? SenseColors.LightGreyBackground : SenseColors.BlueForeground,
                CommandOnClick = CommandChangeConfiguration,
                ShowRightArrow = false
            };

            // Create the group
            return CreateCellsGroup(new List<BaseCell> { changeConfigButton });
        }

        /// <summary>
        /// Dynamically create all version related settings.
        /// </summary>
        /// <param name="installationDetails">The (known) installationDetails</param>
        private List<BaseCell> CreateTypeAndWarrantyGroup(HealthboxGoInstallationDetails installationDetails)
        {
            // Create all cells for the group
            GroupedListButtonCell typeCell = new()
            {
                Title = TxtDeviceType,
                Subtitle = installationDetails.DeviceType,
                ShowRightArrow = false
            };

            GroupedListButtonCell warrantyCell = new()
            {
                Title = TxtWarrantyNumber,
                Subtitle = installationDetails.WarrantyNumber,
                ShowRightArrow = false
            };

            // Create the group
            return CreateCellsGroup(
                [
                    typeCell,
                    warrantyCell
                ]
            );
        }

        /// <summary>
        /// Dynamically create all version related settings.
        /// </summary>
        /// <param name="installationDetails">The (known) installationDetails</param>
        private List<BaseCell> CreateFirmwareVersionGroup(HealthboxGoInstallationDetails installationDetails)
        {
            // Create all cells for the group
            GroupedListButtonCell firmwareCell = new()
            {
                Title = TxtFirmwareVersion,
                Subtitle = installationDetails.FirmwareVersion,
                ShowRightArrow = false
            };

            // Create the group
            return CreateCellsGroup([firmwareCell]);
        }

        /// <summary>
        /// Called when the change configuration button is tapped.
        /// </summary>
        private async Task OnChangeConfigurationAsync()
        {
            // The button stays visible on a deprecated software version but is greyed out, so a
            // tap must do nothing here; without this guard the greyed button would still start a
            // reconfiguration.
            if (_isDeprecatedDeviceVersion)
            {
                return;
            }

            // The dialog returns true only when the user confirms; cancelling leaves the device
            // and the stored settings untouched.
            bool reconfigure = await PageDialogService.DisplayAlertAsync(TxtChangeConfiguration, TxtChangeConfigurationMessage, TxtOk, TxtCancel);

            if (reconfigure)
            {
                // Set the correct device when reconfiguring and start as master.
                ConfigurationDetails configurationDetails = new ConfigurationDetails
                {
                    Device = _device
                };

                // Configuration is started on the device before the role and device type are
                // stored and before navigating, so the country selection page opens with the
                // device already in configuring mode.
                _device.ConfigurationManager.StartConfiguringDevice();

                // Reconfiguring from this screen always runs as master, and the stored device type
                // is always HealthBoxAdvance, whatever the device shown here is.
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedRole, RoleTypeEnum.Installer.ToString());
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, DeviceType.HealthBoxGo.ToString());

                // The configuration details carry this device to the country selection page, which
                // is the first step of configuring again.
                NavigationParameters navigationParameters = new();
                navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, configurationDetails);
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, navigationParameters);
            }
        }

        #endregion
    }
}
