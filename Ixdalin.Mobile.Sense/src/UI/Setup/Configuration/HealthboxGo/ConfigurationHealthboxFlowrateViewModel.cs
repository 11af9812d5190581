/*
 * View model for a device setup step in which the user chooses a fan flow rate between 10 and 100
 * percent. InitializeAsync reads the navigation parameters and the stored role, loads the current
 * default flow rate, and builds a header, a slider and a progress cell. Each slider change starts
 * a one-hour boost at the chosen level. Continue stops the boost, sets the configured state and
 * saves the slider value as the default flow rate, then routes by role. InitializeAsync must run
 * before any command, because it sets _configurationDetails and _flowrateCell.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.HealthboxGo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Navigation;
    using Ixdalin.Mobile.Core.Ui.Managers;
    using Ixdalin.Mobile.Core.Ui.Models.CellModels;
    using Ixdalin.Mobile.Core.Ui.Utils;
    using Ixdalin.Mobile.Sense.Constants;
    using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
    using Ixdalin.Mobile.Sense.Extensions;
    using Ixdalin.Mobile.Sense.Helpers;
    using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
    using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
    using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
    using Ixdalin.Mobile.Sense.Models.CellModels;
    using Ixdalin.Mobile.Sense.Models.Enums;
    using Ixdalin.Mobile.Sense.UI.Base;
    using Ixdalin.Mobile.Sdk.Core.Models;
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    internal class ConfigurationHealthboxFlowrateViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
    {
        private readonly IDeviceLocationManager _deviceLocationManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPopupPageManager _popupPageManager;
        /// <summary>
        /// Slider bounds and step in percent: 10 to 100 in steps of 10.
        /// </summary>
        private const int FlowrateMin = 10;
        private const int FlowrateMax = 100;
        private const int FlowrateStep = 10;
        /// <summary>
        /// Each slider change asks for a boost lasting 3600 seconds, which is one hour.
        /// </summary>
        private const int BoostTimeInSeconds = 3600;
        private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();
        /// <summary>
        /// Null until InitializeAsync stores the value taken from the navigation parameters. Every
        /// device manager below is reached through it.
        /// </summary>
        private ConfigurationDetails _configurationDetails = default!;
        private HorizontalSliderCell? _flowrateCell = default!;
        /// <summary>
        /// Parsed from the stored role setting. If the parse fails, it keeps the enum's default
        /// value.
        /// </summary>
        private RoleTypeEnum _userRoleType = default!;

        public ConfigurationHealthboxFlowrateViewModel(
            ISetupBaseViewModelDependencyContainer dependencyContainer,
            IEventAggregator eventAggregator,
            IDeviceLocationManager deviceLocationManager)
            : base(dependencyContainer, true)
        {
            _popupPageManager = dependencyContainer.PopupPageManager;
            _deviceLocationManager = deviceLocationManager;
            _eventAggregator = eventAggregator;

            CommandLinkToHomeWiFi = new LockedAsyncCommand(OnLinkToHomeWiFiAsync);
            CommandContinue = new LockedAsyncCommand(OnContinueAsync);
            // The lambda drops the task that OnVentilationLevelChanged returns, so the command
            // returns while the boost request is still running. Disabling the slider in that
            // method is what blocks further changes until the request ends.
            CommandVentilationLevelChanged = new DelegateCommand<int?>((val) => OnVentilationLevelChanged(val));
            CommandShowInfo = new LockedAsyncCommand(OnShowInfo);
        }

        public string TxtTitle => I18NManager.Translate("configuration_healthbox_go_flowrate_title");

        public string TxtMessage => I18NManager.Translate("configuration_healthbox_go_flowrate_message");

        public string TxtFanSpeedTitle => I18NManager.Translate("configuration_healthbox_go_flowrate_fan_speed_title");

        public string TxtFanAdjustingMessage => I18NManager.Translate("configuration_healthbox_go_flowrate_adjusting");

        public string TxtContinue => I18NManager.Translate("configuration_healthbox_go_continue");

        public string DeviceImage => "ic_configuration_square_healthbox_go";

        public ICommand CommandLinkToHomeWiFi { get; }

        public ICommand CommandContinue { get; }

        public ICommand CommandVentilationLevelChanged { get; }

        public ICommand CommandShowInfo { get; }

        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
#pragma warning disable 4014
            StopBoost().ConfigureAwait(false);
#pragma warning restore 4014

            base.OnNavigatedFrom(parameters);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

            var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // Enum.TryParse assigns directly into the field. On an empty or unknown setting, the
            // field ends up as the enum's default value.
            Enum.TryParse(roleType, out _userRoleType);

            // Get default flow rate
            var defaultFlowRate = FlowrateMin;
            var defaultFlowRateResponse = await ((IHealthboxGoVentilationSetupManager)_configurationDetails.Device.VentilationSetupManager).GetDefaultFlowRateAsync();
            if (defaultFlowRateResponse.IsSuccess)
            {
                defaultFlowRate = defaultFlowRateResponse.Result;
            }

            // Makes 10, 20, … 90: nine positions, with 100 not included. For example, i = 4 gives
            // 40.
            const int stepAmount = 9;
            var steps = Enumerable.Range(1, stepAmount).Select(i => i * FlowrateStep).ToList();
            // With BalloonText "{0} %", a value of 40 is shown as "40 %". CommandValueChanged
            // sends each change to OnVentilationLevelChanged.
            _flowrateCell = new HorizontalSliderCell
            {
                Step = FlowrateStep,
                Value = defaultFlowRate,
                MinValue = FlowrateMin,
                MaxValue = FlowrateMax,
                LeftIconSource = "\uE94B",
                RightIconSource = "\uE94B",
                ShowBalloon = true,
                BalloonText = "{0} %",
                DotsPositions = steps,
                CommandValueChanged = CommandVentilationLevelChanged
            };

            // Cells appear in this order: fan speed header, slider, then the step progress for the
            // Flowrate step, shaped by the user's role and the device type.
            var items = new List<BaseCell>
            {
                new SetupStyleableLabelCell { Text = TxtFanSpeedTitle, TextStyle = SetupLabelStyleEnum.Subheader, ShowSeparator = false },
                _flowrateCell,
                new SetupStepProgressCell
                {
                    CurrentStep = ConfigurationStepsEnum.Flowrate,
                    UserRole = _userRoleType,
                    DeviceType = _configurationDetails.Device.Device.DeviceType
                }
            };
            Items.ReplaceWith(items);
        }

        /// <summary>
        /// The order matters. The boost is stopped first, then the configured state is written.
        /// Because of the short-circuit &amp;&amp;, the flow rate is only saved if that write
        /// succeeds, and navigation only happens if both succeed.
        /// </summary>
        private async Task OnContinueAsync()
        {
            try
            {
                IsBusy = true;

                await StopBoost();

                if (await OnSetConfiguredStateAsync() &&
                    await OnSetFlowRate())
                {
                    // Installers go straight to the completion page. IsBusy is cleared before that
                    // navigation, and the finally block clears it again in any case.
                    if (_userRoleType == RoleTypeEnum.Installer)
                    {
                        IsBusy = false;
                        await NavigateToConfigurationCompleted();
                    }
                    else
                    {
                        // Non-installers go through the Wi-Fi decision in OnLinkToHomeWiFiAsync.
                        await OnLinkToHomeWiFiAsync();
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sets the device's configuration state to Configured. On failure, it reports the error
        /// with OnContinueAsync as the retry action, which reruns the whole continue sequence, and
        /// it returns false without waiting for the error to be handled.
        /// </summary>
        private async Task<bool> OnSetConfiguredStateAsync()
        {
            var isConfiguredResponse = await ((IHealthboxGoConfigurationManager)_configurationDetails.Device.ConfigurationManager).SetConfigurationStateAsync(HealthboxGoConfiguredStateEnum.Configured);
            if (!isConfiguredResponse.IsSuccess)
            {
#pragma warning disable 4014

                HandleError(
                    null,
                    OnContinueAsync,
                    null,
                    isConfiguredResponse);
#pragma warning restore 4014
                return false;
            }

            // Only reached on success, so this returns true.
            return isConfiguredResponse.IsSuccess;
        }

        private async Task<bool> OnSetFlowRate()
        {
            // Saves the slider's current value. The null-forgiving operators assume
            // InitializeAsync has already created the cell and that it has a value. A failure is
            // handled in the same way as OnSetConfiguredStateAsync.
            var setFlowRateResponse = await ((IHealthboxGoVentilationSetupManager)_configurationDetails.Device.VentilationSetupManager).SetDefaultFlowRateAsync(_flowrateCell!.Value!.Value);
            if (!setFlowRateResponse.IsSuccess)
            {
#pragma warning disable 4014

                HandleError(
                    null,
                    OnContinueAsync,
                    null,
                    setFlowRateResponse);
#pragma warning restore 4014
                return false;
            }

            return setFlowRateResponse.IsSuccess;
        }

        /// <summary>
        /// Opens the flow rate info page modally and passes the same configuration details.
        /// </summary>
        private Task OnShowInfo()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.ConfigurationDetails, _configurationDetails },
                { KnownNavigationParameters.UseModalNavigation, true }
            };

            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationHealthboxFlowrateInfo, navigationParameters);
        }

        /// <summary>
        /// Routing rules: if reading the Wi-Fi configuration fails, or the network name is empty,
        /// or the role is Installer, go to the link-to-Wi-Fi page. Otherwise, once location is
        /// accessible, go to the linking status page if the phone is connected to the device
        /// (matched by its warranty number), and to the add-device page if it is not. If location
        /// is not accessible, nothing is navigated here.
        /// </summary>
        private async Task OnLinkToHomeWiFiAsync()
        {
            var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
            if (!(wifiConfigurationResponse.IsSuccess && !wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty()) || _userRoleType == RoleTypeEnum.Installer)
            {
                await NavigateToLinkToWiFi();
            }
            else
            {
                if (await IsLocationAccessible(_deviceLocationManager))
                {
                    var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_configurationDetails.Device.Device.WarrantyNumber);
                    if (isPhoneConnectedToDevice)
                    {
                        await NavigateToHomeWiFiLinkingStatus(wifiConfigurationResponse.Result);
                    }
                    else
                    {
                        await NavigateToAddDevice();
                    }
                }
            }
        }

        /// <summary>
        /// Disables the slider and shows a loading page while a boost starts at the chosen level. A
        /// null value falls back to 10. A failure is reported with no retry. The loading page is
        /// then hidden and the slider enabled again, whether or not the request succeeded.
        /// </summary>
        private async Task OnVentilationLevelChanged(int? value)
        {
            _flowrateCell!.IsEnabled = false;
            _popupPageManager.ShowLoadingPage(TxtFanAdjustingMessage);

            var result = await ((IVentilationDashboardManager)_configurationDetails.Device.DashboardManager).StartBoostAsync(value.GetValueOrDefault(FlowrateMin), BoostTimeInSeconds);
            if (!result.IsSuccess)
            {
                HandleError(
                         errorMessage: null,
                         funcTryAgain: null,
                         funcOk: null,
                         responses: result);
            }

            _popupPageManager.HideLoadingPage();
            _flowrateCell.IsEnabled = true;
        }

        /// <summary>
        /// Asks the dashboard manager to end the boost. The response is not checked.
        /// </summary>
        private async Task StopBoost()
        {
            await ((IVentilationDashboardManager)_configurationDetails.Device.DashboardManager).StopBoostAsync();
        }

        /// <summary>
        /// Passes the configuration details on to the completion page.
        /// </summary>
        private Task NavigateToConfigurationCompleted()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.ConfigurationDetails, _configurationDetails }
            };

            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCompleted, navigationParameters);
        }

        /// <summary>
        /// Goes back to country selection and carries the same configuration details.
        /// </summary>
        private Task OnReconfigureAsync()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.ConfigurationDetails, _configurationDetails }
            };

            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, navigationParameters);
        }

        /// <summary>
        /// Opens the dashboard with IsInstalling set to true. No configuration details are passed.
        /// </summary>
        private Task OnFinishAsync()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.IsInstalling, true }
            };

            return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
        }

        /// <summary>
        /// Only the device id is passed to the link-to-Wi-Fi page.
        /// </summary>
        private Task NavigateToLinkToWiFi()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId },
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, navigationParameters);
        }

        /// <summary>
        /// Passes the Wi-Fi configuration that was read, the device id, and the ConnectWithHomeWiFi
        /// status to the linking status page.
        /// </summary>
        private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.WifiConfiguration, wifiConfiguration },
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId },
                { NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi }
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
        }

        /// <summary>
        /// Passes only the device id to the add-device page. It is used when the phone is not
        /// connected to the device.
        /// </summary>
        private Task NavigateToAddDevice()
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId }
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
        }
    }
}
