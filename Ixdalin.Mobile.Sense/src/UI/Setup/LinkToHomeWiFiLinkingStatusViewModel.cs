/*
 * Runs a setup screen that tells the user which Wi-Fi network the phone must join, then checks
 * that it did, for one of four connection states passed in at navigation. Initialize reads the
 * device, the home Wi-Fi configuration and the status from the navigation parameters. UpdateView
 * then picks the titles, image, error texts, the network to join and the continue handler, and
 * CreateStepItems builds the step list from those values, so it must run after UpdateView. The
 * continue command runs whichever handler was chosen: each handler first passes the location
 * check, then checks the phone's current network and either shows an alert or navigates on. The
 * relink command can open another instance of this screen in the connection-interrupted state and
 * hand it a callback that reruns the relink on this instance once the phone is back on the
 * device's network.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    /// <summary>
    /// Implements Prism's IInitialize, so the navigation parameters arrive through Initialize, and
    /// everything the view binds to is filled from there.
    /// </summary>
    internal class LinkToHomeWiFiLinkingStatusViewModel : SetupBaseViewModel, IInitialize
    {
        private readonly IDeviceWifiSettingsManager _deviceWifiSettingsManager;
        private readonly IDeviceRepository _deviceRepository;
        private readonly IDeviceLocationManager _deviceLocationManager;

        private IDevice _device;
        private WifiConfiguration _wifiConfiguration;
        /// <summary>
        /// Handler run by CommandContinue, one per connection status, assigned only in UpdateView.
        /// </summary>
        private Func<Task> _funcOnContinue;
        /// <summary>
        /// Callback supplied by the page that opened this one in the ConnectionInterrupted state
        /// (OnRelinkAsync passes its own method); it is read only for that status.
        /// </summary>
        private Func<Task> _funcOnContinueConnectionInterrupted;
        private WiFiConnectionStatusEnum _connectionStatus;
        /// <summary>
        /// Parsed from the stored role setting and handed to the progress cell; it holds the enum's
        /// default value when the setting is empty or cannot be parsed.
        /// </summary>
        private RoleTypeEnum _userRoleType;

        #region Images

        /// <summary>
        /// Both image names are computed from the device on each read, so they are null until
        /// Initialize has loaded _device.
        /// </summary>
        private string SuccessImage => _device?.GetLinkingSuccessImageName();

        private string FailureImage => _device?.GetLinkingFailedImageName();

        #endregion

        public LinkToHomeWiFiLinkingStatusViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
                                                    IDeviceWifiSettingsManager deviceWifiSettingsManager,
                                                    IDeviceRepository deviceRepository,
                                                    IDeviceLocationManager deviceLocationManager)
            : base(dependencyContainer, true)
        {
            _deviceWifiSettingsManager = deviceWifiSettingsManager;
            _deviceRepository = deviceRepository;
            _deviceLocationManager = deviceLocationManager;

            // The commands are created once here and placed into the step cells as they are, so
            // the first step's button and the continue button fire these same instances.
            CommandJumpToSettings = new LockedCommand(OnJumpToSettings);
            CommandContinue = new LockedAsyncCommand(OnContinueAsync);
            CommandRelink = new LockedAsyncCommand(OnRelinkAsync);
        }

        #region Localisations

        public string TxtSuccessTitle => I18NManager.Translate("link_to_home_wifi_linking_status_success_title");

        /// <summary>
        /// The {0} placeholder in the translated text is filled with the device type in the current
        /// language; the other formatted subtitles below follow the same pattern.
        /// </summary>
        public string TxtSuccessSubtitleEndUser => 
            string.Format(I18NManager.Translate("link_to_home_wifi_linking_status_success_subtitle_enduser"), _device?.GetTranslatedDeviceType(I18NManager));

        public string TxtFailureTitle => I18NManager.Translate("link_to_home_wifi_linking_status_failure_title");

        public string TxtFailureSubtitle =>
            string.Format(I18NManager.Translate("link_to_home_wifi_linking_status_failure_subtitle"), _device?.GetTranslatedDeviceType(I18NManager));

        public string TxtConnectWithHomeWiFiTitle => I18NManager.Translate("link_to_home_wifi_linking_status_connect_to_home_wifi_title");

        public string TxtConnectWithHomeWiFiSubtitle => 
            string.Format(I18NManager.Translate("link_to_home_wifi_linking_status_connect_to_home_wifi_subtitle"), _device?.GetTranslatedDeviceType(I18NManager));

        public string TxtConnectionInterruptedTitle => I18NManager.Translate("link_to_home_wifi_linking_status_connection_interrupted_title");

        public string TxtConnectionInterruptedSubtitle =>
            string.Format(I18NManager.Translate("link_to_home_wifi_linking_status_connection_interrupted_subtitle"), _device?.GetTranslatedDeviceType(I18NManager));

        public string TxtGoToWifiSettingsTitle => I18NManager.Translate("link_to_home_wifi_linking_status_go_to_wifi_settings_title");

        public string TxtConnectWithNetworkTitle => I18NManager.Translate("link_to_home_wifi_linking_status_connect_with_network_title");

        public string TxtGoBackToAppTitle => I18NManager.Translate("link_to_home_wifi_linking_status_go_back_to_app_title");

        public string TxtGoBackToAppSubtitle => I18NManager.Translate("link_to_home_wifi_linking_status_go_back_to_app_subtitle");

        public string TxtJumpToSettings => I18NManager.Translate("link_to_home_wifi_linking_status_jump_to_settings");

        public string TxtContinue => I18NManager.Translate("general_continue");

        #endregion

        #region Public properties

        /// <summary>
        /// These are plain auto-properties that raise no change notification themselves, which is
        /// why UpdateView raises PropertyChanged for the ones shown on screen.
        /// </summary>
        public string TxtTitle { get; set; }

        public string TxtSubtitle { get; set; }

        public string StatusImageSource { get; set; }

        /// <summary>
        /// Network the user must join in step 2: the home network for the success and home Wi-Fi
        /// states, the device's access point otherwise. It is read once, when CreateStepItems
        /// builds the list.
        /// </summary>
        public string TxtNetwork { get; set; }

        /// <summary>
        /// Read straight from the configuration passed at navigation; null when none was passed, as
        /// in the connection-interrupted screen opened by OnRelinkAsync.
        /// </summary>
        public string TxtHomeNetwork => _wifiConfiguration?.NetworkName;

        public string TxtDeviceNetwork { get; set; }

        /// <summary>
        /// The error title and message are chosen in UpdateView and read only when ShowError
        /// displays the alert.
        /// </summary>
        public string TxtErrorTitle { get; set; }

        public string TxtErrorMessage { get; set; }

        public string TxtLocalWifiErrorTitle => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_local_wifi_error_title");

        public string TxtLocalWifiErrorMessage => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_local_wifi_error_message");

        public string TxtHomeWifiErrorTitle => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_home_wifi_error_title");

        public string TxtHomeWifiErrorMessage => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_home_wifi_error_message");

        public bool ShowRelinkButton { get; set; }

        public string TxtRelink => I18NManager.Translate("link_to_home_wifi_linking_device_connect_to_home_wifi_relink");

        public ICommand CommandJumpToSettings { get; }

        public ICommand CommandContinue { get; }

        public ICommand CommandRelink { get; }

        /// <summary>
        /// The setter goes through SetProperty so that swapping the whole collection notifies the
        /// view; CreateStepItems instead refills the existing instance through ReplaceWith.
        /// </summary>
        private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();
        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value);
            }
        }

        #endregion

        #region IInitialize

        public void Initialize(INavigationParameters parameters)
        {
            var userRoleValue = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // The result of TryParse is ignored; on an empty or unknown value _userRoleType keeps
            // the enum default.
            Enum.TryParse(userRoleValue, out _userRoleType);

            // The device id arrives as a Guid and is resolved through the repository; _device is
            // dereferenced right below, so a device must exist for this id.
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);

            _wifiConfiguration = parameters.GetValue<WifiConfiguration>(NavigationUrlParameters.WifiConfiguration);
            _connectionStatus = parameters.GetValue<WiFiConnectionStatusEnum>(NavigationUrlParameters.WiFiConnectionStatus);

            TxtDeviceNetwork = _device.GetAPNetworkName();

            // Only the connection-interrupted state needs the caller's callback; the success and
            // home Wi-Fi states need the Wi-Fi configuration instead, because their continue
            // handler compares against its network name.
            if (_connectionStatus == WiFiConnectionStatusEnum.ConnectionInterrupted)
            {
                _funcOnContinueConnectionInterrupted = parameters.GetValue<Func<Task>>(NavigationUrlParameters.FuncConnectionInterrupted);
            }
            else if ((_connectionStatus == WiFiConnectionStatusEnum.LinkingWasSuccessful || _connectionStatus == WiFiConnectionStatusEnum.ConnectWithHomeWiFi) &&
                     _wifiConfiguration == null)
            {
                // Required parameters not passed properly, this should not happen
                HandleError(null, "E9141");
                // Returning here skips UpdateView and CreateStepItems, so the screen keeps no
                // title, image or step list after the error is handled.
                return;
            }

            // UpdateView must come first because CreateStepItems reads TxtNetwork, which
            // UpdateView sets.
            UpdateView();
            CreateStepItems();
        }

        /// <summary>
        /// Maps the status to everything the screen shows. For example, ConnectWithHomeWiFi gives
        /// the success image, the home network as step 2's subtitle, the visible relink button, and
        /// a continue handler that checks the phone is on that home network. A status matched by no
        /// case leaves every field as it was.
        /// </summary>
        private void UpdateView()
        {
            switch (_connectionStatus)
            {
                case WiFiConnectionStatusEnum.LinkingWasSuccessful:
                    TxtTitle = TxtSuccessTitle;
                    TxtSubtitle = TxtSuccessSubtitleEndUser;
                    StatusImageSource = SuccessImage;
                    TxtErrorTitle = TxtHomeWifiErrorTitle;
                    TxtErrorMessage = TxtHomeWifiErrorMessage;
                    TxtNetwork = TxtHomeNetwork;
                    _funcOnContinue = OnContinueToAddDevice;
                    ShowRelinkButton = false;
                    break;
                case WiFiConnectionStatusEnum.ConnectToDevice:
                    TxtTitle = TxtFailureTitle;
                    // The subtitle is the translated failure text, then a line break, then the
                    // device's access point name, so the user sees which network to join.
                    TxtSubtitle = $"{TxtFailureSubtitle}\n{TxtDeviceNetwork}";
                    StatusImageSource = FailureImage;
                    TxtErrorTitle = TxtLocalWifiErrorTitle;
                    TxtErrorMessage = string.Format(TxtLocalWifiErrorMessage, _device.GetTranslatedDeviceType(I18NManager));
                    TxtNetwork = TxtDeviceNetwork;
                    _funcOnContinue = OnGoBackToLinkToHomeWiFi;
                    ShowRelinkButton = false;
                    break;
                case WiFiConnectionStatusEnum.ConnectWithHomeWiFi:
                    TxtTitle = TxtConnectWithHomeWiFiTitle;
                    TxtSubtitle = TxtConnectWithHomeWiFiSubtitle;
                    StatusImageSource = SuccessImage;
                    TxtErrorTitle = TxtHomeWifiErrorTitle;
                    TxtErrorMessage = TxtHomeWifiErrorMessage;
                    TxtNetwork = TxtHomeNetwork;
                    _funcOnContinue = OnContinueToAddDevice;
                    // This is the only state that shows the relink button, letting the user
                    // restart linking instead of joining the home network.
                    ShowRelinkButton = true;
                    break;
                case WiFiConnectionStatusEnum.ConnectionInterrupted:
                    TxtTitle = TxtConnectionInterruptedTitle;
                    TxtSubtitle = $"{TxtConnectionInterruptedSubtitle}\n{TxtDeviceNetwork}";
                    StatusImageSource = FailureImage;
                    TxtErrorTitle = TxtLocalWifiErrorTitle;
                    TxtErrorMessage = string.Format(TxtLocalWifiErrorMessage, _device.GetTranslatedDeviceType(I18NManager));
                    TxtNetwork = TxtDeviceNetwork;
                    _funcOnContinue = OnContinueConnectionInterrupted;
                    ShowRelinkButton = false;
                    break;
            }

            // Only these four are announced; TxtNetwork and the error texts need no notification
            // because CreateStepItems and ShowError read them afterwards.
            RaisePropertyChanged(nameof(TxtTitle));
            RaisePropertyChanged(nameof(TxtSubtitle));
            RaisePropertyChanged(nameof(StatusImageSource));
            RaisePropertyChanged(nameof(ShowRelinkButton));
        }

        private void CreateStepItems()
        {
            // Builds a fixed five-cell list: three numbered instructions (open Wi-Fi settings with
            // a button, join TxtNetwork, return to the app), the setup progress cell at the
            // LinkToHomeWifi step for the user's role and device type, and the continue button.
            Items.ReplaceWith(new List<BaseCell>
            {
                new StepButtonCell
                {
                    Title = TxtGoToWifiSettingsTitle,
                    ButtonTitle = TxtJumpToSettings,
                    CommandOnClick = CommandJumpToSettings,
                    StepNumber = 1
                },
                new StepCell
                {
                    Title = TxtConnectWithNetworkTitle,
                    Subtitle = TxtNetwork,
                    StepNumber = 2
                },
                new StepCell
                {
                    Title = TxtGoBackToAppTitle,
                    Subtitle = TxtGoBackToAppSubtitle,
                    StepNumber = 3
                },
                new SetupStepProgressCell()
                {
                    CurrentStep = ConfigurationStepsEnum.LinkToHomeWifi,
                    UserRole = _userRoleType,
                    DeviceType = _device.Device.DeviceType,
                },
                new ButtonCell
                {
                    Title = TxtContinue,
                    CommandOnClick = CommandContinue
                },
            });
        }

        #endregion

        #region Command implementation

        private void OnJumpToSettings()
        {
            _deviceWifiSettingsManager.JumpToWifiSettings();
        }

        private Task OnContinueAsync()
        {
            // Delegates to the handler UpdateView chose for the current status.
            return _funcOnContinue();
        }

        /// <summary>
        /// Continue handler for ConnectToDevice. The phone must be on the device's access point,
        /// matched by the device's warranty number; if it is, the app goes back to the previous
        /// page, otherwise the error alert is shown.
        /// </summary>
        private async Task OnGoBackToLinkToHomeWiFi()
        {
            if (!await IsLocationAccessible(_deviceLocationManager))
                return;

            var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
            if (!isPhoneConnectedToDevice)
            {
                ShowError();
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// Continue handler for the success and home Wi-Fi states. It proceeds only when the phone
        /// is on the network named in the configuration, which Initialize guaranteed is present for
        /// these states.
        /// </summary>
        private async Task OnContinueToAddDevice()
        {
            if (!await IsLocationAccessible(_deviceLocationManager))
                return;

            var isPhoneConnectedToWifi = await WifiConnectionHelper.IsPhoneConnectedToWifiAsync(_wifiConfiguration.NetworkName);
            if (!isPhoneConnectedToWifi)
            {
                ShowError();
            }
            else
            {
                await CheckForConnectedNetworkAndNavigate();
            }
        }

        /// <summary>
        /// Does the same device check as OnGoBackToLinkToHomeWiFi, but on success it hands control
        /// back to the opener's callback instead of navigating back.
        /// </summary>
        private async Task OnContinueConnectionInterrupted()
        {
            if (!await IsLocationAccessible(_deviceLocationManager))
                return;

            var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
            if (!isPhoneConnectedToDevice)
            {
                ShowError();
            }
            else
            {
                await _funcOnContinueConnectionInterrupted();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// With the skip button hidden, skipping depends on the reconfigure flag: it goes back to
        /// the device's Wi-Fi settings page for reconfiguration, or else to the dashboard in
        /// installing mode.
        /// </summary>
        protected override Task OnSkipAsync()
        {
            // This view can be used for setup, or for reconfigure. Skipping it in setup should lead to the next step in the setup. 
            // Reconfigure should lead to the dashboard.
            if (ShowSkipButton)
            {
                return base.OnSkipAsync();
            }
            else
            {
                // We check if this is the wifi reconfigure flow, and only navigate back to that page.
                var navigationParameters = new NavigationParameters();

                // The flag defaults to false when not stored, so the dashboard branch is the
                // fallback.
                var isReconfigureSettingsFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
                if (isReconfigureSettingsFlow)
                {
                    navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Id);
                    return NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceWifiConfigurationFromDashboard, navigationParameters);
                }
                else
                {
                    // If the user is not given the option to skip, we are installing a device.
                    navigationParameters.Add(NavigationUrlParameters.IsInstalling, !isReconfigureSettingsFlow);
                    // IsInstalling was set from the negated flag, which is always true in this
                    // branch; HasSkippedWifi marks the Wi-Fi step as skipped for the dashboard.
                    navigationParameters.Add(NavigationUrlParameters.HasSkippedWifi, true);

                    return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
                }
            }
        }

        /// <summary>
        /// If the phone is still on the device's access point, it goes straight to the linking
        /// page. Otherwise it opens a new instance of this screen that first asks the user to
        /// reconnect to the device.
        /// </summary>
        private async Task OnRelinkAsync()
        {
            var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
            if (isPhoneConnectedToDevice)
            {
                await NavigateToLinkToWiFi();
            }
            else
            {
                // Try setting up device local wifi
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId);
                // Passing this method as the callback means that once the new screen confirms the
                // device connection, OnRelinkAsync runs again on this instance and can now take
                // the first branch. No Wi-Fi configuration is passed, and the interrupted state
                // does not need one.
                navigationParameters.Add(NavigationUrlParameters.FuncConnectionInterrupted, (Func<Task>)OnRelinkAsync);
                navigationParameters.Add(NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectionInterrupted);
                await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Order matters: the reconfigure flag wins over the factory-reset flag. Only when neither
        /// is set does the role decide between the installer dashboard and the add-device page. The
        /// role is read from settings again here rather than taken from _userRoleType.
        /// </summary>
        private Task CheckForConnectedNetworkAndNavigate()
        {
            var isConfiguringAfterFactoryReset = SettingsManager.GetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
            var isReconfigureSettingsFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);

            if (isReconfigureSettingsFlow)
            {
                return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiReconfigureSuccess);
            }
            else if (isConfiguringAfterFactoryReset)
            {
                var navigationParams = new NavigationParameters
                {
                    { NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId }
                };
                return NavigationService.NavigateAsync(NavigationUrls.ReconfigurationCompleted, navigationParams);
            }
            else
            {
                var userRoleValue = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
                Enum.TryParse(userRoleValue, out RoleTypeEnum selectedRole);

                if (selectedRole == RoleTypeEnum.Installer)
                {
                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add(NavigationUrlParameters.IsInstalling, true);

                    return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
                }
                else
                {
                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId);

                    return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
                }
            }
        }

        private Task NavigateToLinkToWiFi()
        {
            var navigationParams = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId }
            };
            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, navigationParams);
        }

        private void ShowError()
        {
            // The alert task is not awaited, so the calling handler completes while the dialog is
            // still open; its texts are the ones UpdateView chose for the current status.
            PageDialogService.DisplayAlertAsync(TxtErrorTitle, TxtErrorMessage, TxtOk);
        }

        #endregion
    }
}
