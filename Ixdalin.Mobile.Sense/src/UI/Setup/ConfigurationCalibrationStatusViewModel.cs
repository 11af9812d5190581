/*
 * Shows the result of a device calibration step during setup and offers the next actions based on
 * that result, the user's role and whether the device already has a home Wi-Fi network.
 * InitializeAsync reads the configuration details passed in navigation, asks the device for its
 * calibration status and Wi-Fi configuration, loads the stored reconfiguration count, role and
 * unit preferences, then builds the list of action cells. The CalibrationStatus setter and
 * UpdateView keep the bound texts and the main button title in step with the result. OnNavigatedTo
 * counts forward arrivals after a failed calibration and stores that count, opening the
 * troubleshooter once enough failures pile up. The commands route to the reconfigure,
 * troubleshooter, Wi-Fi linking and dashboard screens.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class ConfigurationCalibrationStatusViewModel : SetupBaseViewModel, IInitializeAsync, INavigationAware
    {
        #region Const
        /// <summary>
        /// Starting value of the stored failure count, also written back whenever the user leaves
        /// toward Wi-Fi linking or the dashboard.
        /// </summary>
        private const int DefaultReconfigurationCount = 0;
        /// <summary>
        /// Threshold checked before incrementing, so with counts 0 and 1 nothing opens and the
        /// troubleshooter starts from the third failed forward arrival (count 2 before the
        /// increment).
        /// </summary>
        private const int MinReconfigurationCount = 2;
        #endregion

        #region Fields
        private readonly IUnitsManager _unitsManager;
        private readonly IDeviceLocationManager _deviceLocationManager;

        private ConfigurationDetails _configurationDetails;
        private UnitSettings _unitSettings;
        private int _reconfigurationCount;
        private bool _linkedToHomeWifi;
        private RoleTypeEnum _userRoleType;
        private string _flowrateUnit;
        private string _pressureUnit;
        private ButtonCell _mainActionButtonCell;
        private CalibrationResult _calibrationStatus;
        /// <summary>
        /// Created up front so the view never binds to a null collection; InitializeAsync fills
        /// this same instance rather than replacing it.
        /// </summary>
        private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();
        #endregion

        public ConfigurationCalibrationStatusViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
            IUnitsManager unitsManager, IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
        {
            _unitsManager = unitsManager;
            _deviceLocationManager = deviceLocationManager;

            // Both the Continue command and the success branch of the main action end in
            // OnLinkToHomeWiFiAsync; only the installer success case leads to the dashboard.
            CommandMainAction = new LockedAsyncCommand(OnMainActionAsync);
            CommandTroubleshooter = new LockedAsyncCommand(OnTroubleshooterAsync);
            CommandLinkToHomeWiFi = new LockedAsyncCommand(OnLinkToHomeWiFiAsync);
            CommandReconfigure = new LockedAsyncCommand(OnReconfigureAsync);
            CommandFinish = new LockedAsyncCommand(OnFinishAsync);
            CommandContinue = new LockedAsyncCommand(OnContinueAsync);
        }

        #region Text

        /// <summary>
        /// Each text is translated on every read, nothing is cached.
        /// </summary>
        public string TxtCalibrationFailedTitle => I18NManager.Translate("configuration_calibration_status_failed");
        public string TxtCalibrationFailedSubtitle => I18NManager.Translate("configuration_calibration_status_failed_message");
        public string TxtCalibrationOkTitle => I18NManager.Translate("configuration_calibration_status_ok");
        public string TxtCalibrationOkSubtitle => I18NManager.Translate("configuration_calibration_status_ok_message");
        public string TxtReconfigure => I18NManager.Translate("configuration_calibration_status_reconfigure");
        public string TxtFinish => I18NManager.Translate("configuration_calibration_status_finish");
        public string TxtFlowrate => I18NManager.Translate("configuration_country_selection_flowrate_title");
        public string TxtOf => I18NManager.Translate("configuration_calibration_status_of");
        public string TxtPressure => I18NManager.Translate("configuration_country_selection_pressure_title");        

        public string TxtTroubleshooterTitle => I18NManager.Translate("configuration_calibration_status_troubleshooter_title");
        public string TxtTroubleshooterSubtitle => I18NManager.Translate("configuration_calibration_status_troubleshooter_subtitle");

        public string TxtLinkToHomeWiFiTitle => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_title");
        public string TxtLinkToHomeWiFiSubtitle => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_subtitle");

        public string TxtReconfigureTitle => I18NManager.Translate("configuration_calibration_status_reconfigure_title");
        public string TxtReconfigureSubtitle => I18NManager.Translate("configuration_calibration_status_reconfigure_subtitle");

        public string TxtFinishTitle => I18NManager.Translate("configuration_calibration_status_finish_title");
        public string TxtFinishSubtitle => I18NManager.Translate("configuration_calibration_status_finish_subtitle");

        public string TxtContinueTitle => I18NManager.Translate("configuration_calibration_status_continue_title");
        public string TxtContinueSubtitle => I18NManager.Translate("configuration_calibration_status_continue_subtitle");

        #endregion

        #region Commands

        public ICommand CommandMainAction { get; }
        public ICommand CommandTroubleshooter { get; }
        public ICommand CommandLinkToHomeWiFi { get; }
        public ICommand CommandReconfigure { get; }
        public ICommand CommandFinish { get; }
        public ICommand CommandContinue { get; }

        #endregion

        #region View Binder

        /// <summary>
        /// A null status, for example when the status request failed, is treated the same as a
        /// failed calibration in this and the next three properties.
        /// </summary>
        public string TxtTitle => CalibrationStatus != null && CalibrationStatus.State == CalibrationStateEnum.Success
            ? TxtCalibrationOkTitle :
            TxtCalibrationFailedTitle;

        public string TxtSubtitle => CalibrationStatus != null && CalibrationStatus.State == CalibrationStateEnum.Success
            ? TxtCalibrationOkSubtitle :
            TxtCalibrationFailedSubtitle;

        public string StatusImageSource => CalibrationStatus != null && CalibrationStatus.State == CalibrationStateEnum.Success
            ? "ic_success" :
            "ic_failed";

        /// <summary>
        /// Success with an installer shows Finish, success with any other role shows Continue, and
        /// failure or no status shows Reconfigure; OnMainActionAsync follows the same three cases.
        /// </summary>
        public string TxtMainActionTitle => CalibrationStatus != null && CalibrationStatus.State == CalibrationStateEnum.Success
            ? _userRoleType == RoleTypeEnum.Installer
                ? TxtFinish : TxtContinueTitle
            : TxtReconfigure;

        /// <summary>
        /// Unlike the titles, a null status hides the limits, so they only appear when a result was
        /// received and it is not a success.
        /// </summary>
        public bool ShowFlowrateLimit => CalibrationStatus != null && CalibrationStatus.State != CalibrationStateEnum.Success;

        /// <summary>
        /// Math.Round with no mode rounds halves to even, so 120.5 shows as 120 and 121.5 as 122;
        /// pressure is shown unrounded. The unit text stays empty until InitializeAsync has set it.
        /// </summary>
        public string TxtFlowrateLimitDescription => $"{TxtOf} {(CalibrationStatus != null ? Math.Round(CalibrationStatus.Result.MaxFlowRate) : 0)} {_flowrateUnit}";

        public string TxtPressureLimitDescription => $"{TxtOf} {(CalibrationStatus != null ? CalibrationStatus.Result.MaxPressure : 0)} {_pressureUnit}";

        public CalibrationResult CalibrationStatus
        {
            get => _calibrationStatus;
            set
            {
                // UpdateView runs on every assignment, including one that does not change the
                // value, and tolerates being called before the main button cell exists.
                SetProperty(ref _calibrationStatus, value);
                UpdateView();
            }
        }
        
        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        #region INavigationAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Back navigation is left out so that returning from a page opened from here, such as
            // the troubleshooter, does not count as another failed attempt. A null status counts
            // as a failure here.
            if (parameters.GetNavigationMode() != NavigationMode.Back && CalibrationStatus?.State != CalibrationStateEnum.Success)
            {
                if (_reconfigurationCount >= MinReconfigurationCount)
                {
                    // The returned task is not awaited, so navigation starts while the count is
                    // still being updated and saved.
                    OnTroubleshooterAsync();
                }
                _reconfigurationCount++;
            }

            // Saved on every arrival, including back navigation, so the stored value always
            // matches the field.
            SettingsManager.SetSettingValue(PreferenceConstants.DeviceReconfigurationCount, _reconfigurationCount.ToString());
        }

        #endregion

        #region Events

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // The details are kept for the reconfigure and Wi-Fi commands, which reuse the same
            // device object.
            _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

            var calibrationStatusResponse = await _configurationDetails.Device.CalibrationManager.GetCalibrationStatusAsync();
            // If the request fails or returns no result, CalibrationStatus stays null and the page
            // shows the failed state.
            if (calibrationStatusResponse.IsSuccess && calibrationStatusResponse.Result != null)
            {
                CalibrationStatus = calibrationStatusResponse.Result;
            }

            var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
            // Counts as linked only when the call succeeds and the device reports a non-empty
            // network name.
            _linkedToHomeWifi = wifiConfigurationResponse.IsSuccess && !string.IsNullOrEmpty(wifiConfigurationResponse.Result.NetworkName);

            var reconfigurationCountStr = SettingsManager.GetSettingValue(PreferenceConstants.DeviceReconfigurationCount, DefaultReconfigurationCount.ToString());
            // On a missing or unparsable value, TryParse leaves the count at 0.
            int.TryParse(reconfigurationCountStr, out _reconfigurationCount);

            var selectedRoleStr = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // An empty or unknown stored role leaves the default enum value, which then fails
            // every Installer check below.
            Enum.TryParse(selectedRoleStr, out _userRoleType);

            _unitSettings = _unitsManager.GetUnitPreferences();
            // With no unit settings the whole chain yields null, which is passed to Translate as
            // the key.
            _flowrateUnit = I18NManager.Translate(_unitSettings?.Flowrate.GetUnitTranslationKey());
            _pressureUnit = I18NManager.Translate(_unitSettings?.Pressure.GetUnitTranslationKey());

            // Raised here because the unit labels have just changed and the status setter may have
            // run before they were set.
            RaisePropertyChanged(nameof(TxtFlowrateLimitDescription));
            RaisePropertyChanged(nameof(TxtPressureLimitDescription));

            #region Generate Cells

            // Order of the calls fixes the order on screen. For example, a failed calibration for
            // an installer whose device has no home network gives troubleshooter, link to Wi-Fi,
            // finish, continue, then the progress cell and the main button.
            var items = new List<BaseCell>();
            AddReconfigureButton(items);
            AddTroubleshooterButton(items);
            AddLinkToHomeWifiButton(items);
            AddFinishButton(items);
            AddContinueButton(items);

            items.Add(new SetupStepProgressCell
            {
                CurrentStep = ConfigurationStepsEnum.CalibrationStatus,
                UserRole = _userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType
            });

            // Kept in a field so UpdateView can retitle the button if CalibrationStatus changes
            // after the cells exist.
            _mainActionButtonCell = new ButtonCell
            {
                Title = TxtMainActionTitle,
                CommandOnClick = CommandMainAction
            };
            items.Add(_mainActionButtonCell);

            // Filling the bound collection instead of assigning Items keeps the instance the view
            // is already bound to.
            Items.ReplaceWith(items);

            // Refreshes all derived texts once more now that role, units and the main button cell
            // are set.
            UpdateView();

            #endregion
        }

        private void AddReconfigureButton(List<BaseCell> items)
        {
            // Reconfiguring is offered as an extra cell only after success; on failure it is
            // already the main action.
            if (CalibrationStatus?.State == CalibrationStateEnum.Success)
            {
                items.Add(new ButtonWithSubtitleCell
                {
                    Title = TxtReconfigureTitle,
                    Subtitle = TxtReconfigureSubtitle,
                    CommandOnClick = CommandReconfigure
                });
            }
        }

        private void AddTroubleshooterButton(List<BaseCell> items)
        {
            // Also shown when no status was received.
            if (CalibrationStatus?.State != CalibrationStateEnum.Success)
            {
                items.Add(new ButtonWithSubtitleCell
                {
                    Title = TxtTroubleshooterTitle,
                    Subtitle = TxtTroubleshooterSubtitle,
                    CommandOnClick = CommandTroubleshooter
                });
            }
        }

        private void AddLinkToHomeWifiButton(List<BaseCell> items)
        {
            // Only installers get this cell, and only while no home network is configured.
            if (!_linkedToHomeWifi && _userRoleType == RoleTypeEnum.Installer)
            {
                items.Add(new ButtonWithSubtitleCell
                {
                    Title = TxtLinkToHomeWiFiTitle,
                    Subtitle = string.Format(TxtLinkToHomeWiFiSubtitle, _configurationDetails.Device?.GetTranslatedDeviceType(I18NManager)),
                    CommandOnClick = CommandLinkToHomeWiFi
                });
            }
        }

        private void AddFinishButton(List<BaseCell> items)
        {
            // Finish and Continue give an installer a way past a failed calibration; after success
            // the main button covers that path instead.
            if (CalibrationStatus?.State != CalibrationStateEnum.Success && _userRoleType == RoleTypeEnum.Installer)
            {
                items.Add(new ButtonWithSubtitleCell
                {
                    Title = TxtFinishTitle,
                    Subtitle = TxtFinishSubtitle,
                    CommandOnClick = CommandFinish
                });
            }
        }

        private void AddContinueButton(List<BaseCell> items)
        {
            if (CalibrationStatus?.State != CalibrationStateEnum.Success && _userRoleType == RoleTypeEnum.Installer)
            {
                items.Add(new ButtonWithSubtitleCell
                {
                    Title = TxtContinueTitle,
                    Subtitle = TxtContinueSubtitle,
                    CommandOnClick = CommandContinue
                });
            }
        }

        private void UpdateView()
        {
            RaisePropertyChanged(nameof(TxtTitle));
            RaisePropertyChanged(nameof(TxtSubtitle));
            RaisePropertyChanged(nameof(StatusImageSource));
            RaisePropertyChanged(nameof(TxtFlowrateLimitDescription));
            RaisePropertyChanged(nameof(TxtPressureLimitDescription));
            RaisePropertyChanged(nameof(ShowFlowrateLimit));
            
            if (_mainActionButtonCell != null)
            {
                _mainActionButtonCell.Title = TxtMainActionTitle;
            }
        }

        private Task OnMainActionAsync()
        {
            // Mirrors TxtMainActionTitle so the button does what its label says.
            if (CalibrationStatus != null && CalibrationStatus.State == CalibrationStateEnum.Success)
            {
                return _userRoleType == RoleTypeEnum.Installer ? 
                    OnFinishAsync() : 
                    OnLinkToHomeWiFiAsync();
            }
            else
            {
                return OnReconfigureAsync();
            }
        }

        private Task OnTroubleshooterAsync()
        {
            // Passing false tells the troubleshooter page it was opened from this status screen
            // and not from an error during calibration.
            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.ErrorDuringCalibration, false }
            };
            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationTroubleshooter, parameters);
        }

        private async Task OnLinkToHomeWiFiAsync()
        {
            // Reset before navigating so that moving on clears the run of failed attempts.
            UnsetCalibrationFailed();

            IsBusy = true;
            // The configuration is fetched again rather than reusing the value read during
            // initialization, so it reflects any change since then.
            var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
            IsBusy = false;

            // Installers always go to the linking page, as does anyone whose device has no home
            // network yet. Other users with a linked device go on to check the phone's connection,
            // and if location is not accessible no navigation happens.
            if (!(wifiConfigurationResponse.IsSuccess && !string.IsNullOrEmpty(wifiConfigurationResponse.Result.NetworkName)) || _userRoleType == RoleTypeEnum.Installer)
            {
                await NavigateToLinkToWiFi();
            }
            else if (await IsLocationAccessible(_deviceLocationManager))
            {
                // Matches the phone's current connection against the device's warranty number.
                var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_configurationDetails.Device.Device.WarrantyNumber);

                if (isPhoneConnectedToDevice)
                {
                    // Hands over the configuration just fetched so the status page shows the
                    // existing home network.
                    await NavigateToHomeWiFiLinkingStatus(wifiConfigurationResponse.Result);
                }
                else
                {
                    await NavigateToAddDevice();
                }
            }
        }

        /// <summary>
        /// Restarts setup from country selection with the same details; the count is not reset, so
        /// the next failed arrival here raises it.
        /// </summary>
        private Task OnReconfigureAsync()
        {
            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.ConfigurationDetails, _configurationDetails }
            };
            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, parameters);
        }

        private Task OnFinishAsync()
        {
            // Clears the failure count before leaving setup for the dashboard.
            UnsetCalibrationFailed();

            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.IsInstalling, true }
            };
            return NavigationService.NavigateAsync(
                NavigationUrls.MainPageDashboard, parameters);
        }

        private Task OnContinueAsync()
        {
            return OnLinkToHomeWiFiAsync();
        }

        private void UnsetCalibrationFailed()
        {
            _reconfigurationCount = DefaultReconfigurationCount;
            SettingsManager.SetSettingValue(PreferenceConstants.DeviceReconfigurationCount, DefaultReconfigurationCount.ToString());
        }

        private Task NavigateToLinkToWiFi()
        {
            // Each of the three Wi-Fi navigation helpers passes the device id so the target page
            // knows which device to act on.
            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId }
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, parameters);
        }

        private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
        {
            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.WifiConfiguration, wifiConfiguration },
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId },
                { NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi }
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, parameters);
        }

        private Task NavigateToAddDevice()
        {
            var parameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId }
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, parameters);
        }
        
        #endregion
    }
}
