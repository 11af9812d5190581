/*
 * View model for the setup screen shown after adding a device to home Wi-Fi fails. InitializeAsync
 * loads the device named in the navigation parameters, then checks the phone's connection to
 * choose a failure reason of no internet or server error. That reason picks the subtitle and the
 * main button text. The main action either sends the user back toward Wi-Fi linking or, for a
 * server error, clears a setting and opens the dashboard. Try again simply navigates back.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class LinkToHomeWiFiAddDeviceFailedViewModel : SetupBaseViewModel, IInitializeAsync
    {
        private readonly IDeviceRepository _deviceRepository;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IDeviceLocationManager _deviceLocationManager;
        /// <summary>
        /// Holds the enum's default value until InitializeAsync sets it, and the text and action
        /// members read it on each access.
        /// </summary>
        private ELinkingFailedReason _linkingFailedReason;
        private IDevice _device;

        public LinkToHomeWiFiAddDeviceFailedViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository, IConnectivityManager connectivityManager,
            IDeviceLocationManager deviceLocationManager)
            : base(dependencyContainer, true)
        {
            _deviceRepository = deviceRepository;
            _connectivityManager = connectivityManager;
            _deviceLocationManager = deviceLocationManager;

            CommandMainAction = new LockedAsyncCommand(OnMainActionAsync);
            CommandTryAgain = new LockedAsyncCommand(OnTryAgainAsync);
        }

        public ICommand CommandMainAction { get; }

        public ICommand CommandTryAgain { get; }

        public string TxtTitle => I18NManager.Translate("link_to_home_wifi_adding_device_failed_title");

        /// <summary>
        /// If Device is null, string.Format gets a null argument and leaves that placeholder empty.
        /// </summary>
        public string TxtSubtitleNoInternet =>
            string.Format(I18NManager.Translate("link_to_home_wifi_adding_device_failed_subtitle_no_internet"), Device?.GetTranslatedDeviceType(I18NManager));

        public string TxtSubtitleIxdalinUnavailable => I18NManager.Translate("link_to_home_wifi_adding_device_failed_subtitle_ixdalin_unavailable");

        /// <summary>
        /// Any reason other than NoInternet, including the value before initialization, shows the
        /// unavailable text.
        /// </summary>
        public string TxtSubtitle => _linkingFailedReason == ELinkingFailedReason.NoInternet
            ? TxtSubtitleNoInternet
            : TxtSubtitleIxdalinUnavailable;

        public string TxtReconfigure => I18NManager.Translate("link_to_home_wifi_adding_device_failed_reconfigure");

        public string TxtContinue => I18NManager.Translate("general_continue");

        public string TxtMainActionTitle => _linkingFailedReason == ELinkingFailedReason.NoInternet
            ? TxtReconfigure
            : TxtContinue;

        public string TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);

        public IDevice Device
        {
            get => _device;
            set
            {
                SetProperty(ref _device, value);
                // LinkingFailedImage is computed from Device, so bindings are told to re-read it
                // here. This is raised even when SetProperty saw no change.
                RaisePropertyChanged(nameof(LinkingFailedImage));
            }
        }

        public string LinkingFailedImage => Device?.GetLinkingFailedImageName();

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            Device = _deviceRepository.GetDeviceById(deviceId);
            // HandleError is called, but the method carries on and still decides the failure
            // reason.
            if (Device == null)
                HandleError(errorCode: "E9000");

            var isConnectedToInternet = Microsoft.Maui.Networking.Connectivity.NetworkAccess is Microsoft.Maui.Networking.NetworkAccess.Internet;
            // The && short-circuits, so the connectivity manager is asked only when the OS reports
            // full internet access. For example, a constrained or absent connection skips that
            // call and gives NoInternet.
            var isConnectedWithValidInternetConnection = isConnectedToInternet
                                                         && await _connectivityManager.HasValidInternetConnectionAsync();
            if (isConnectedWithValidInternetConnection == false)
            {
                _linkingFailedReason = ELinkingFailedReason.NoInternet;
            }
            else
            {
                _linkingFailedReason = ELinkingFailedReason.ServerError;
            }

            // These texts are computed rather than stored, so bindings must be told to re-read
            // them once the reason is set. TxtDeviceType depends on Device, whose setter does not
            // announce it.
            RaisePropertyChanged(nameof(TxtSubtitleNoInternet));
            RaisePropertyChanged(nameof(TxtSubtitle));
            RaisePropertyChanged(nameof(TxtMainActionTitle));
            RaisePropertyChanged(nameof(TxtDeviceType));
        }

        private async Task OnMainActionAsync()
        {
            if (_linkingFailedReason is ELinkingFailedReason.NoInternet)
            {
                // When location access is not available, the command ends without navigating.
                var hasLocationPermissions = await IsLocationAccessible(_deviceLocationManager);
                if (hasLocationPermissions)
                {
                    // Uses the device's warranty number to check whether the phone is joined to
                    // the device's own network.
                    var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
                    if (isPhoneConnectedToDevice)
                    {
                        await NavigateToLinkToWiFi();
                    }
                    else
                    {
                        // The status page gets NavigateToLinkToWiFi as a callback, together with
                        // the ConnectionInterrupted status, so it can resume the linking flow
                        // later.
                        var navigationParameters = new NavigationParameters
                        {
                            {NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId},
                            {NavigationUrlParameters.FuncConnectionInterrupted, new Func<Task>(NavigateToLinkToWiFi)},
                            {NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectionInterrupted},
                        };

                        await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
                    }
                }
            }
            else
            {
                // Stored before navigation so the configuration flow no longer offers a skip
                // button.
                SettingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
                await NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard);
            }
        }

        private Task OnTryAgainAsync()
        {
            // Returns to the previous page so the add step can be repeated.
            return NavigationService.GoBackAsync();
        }

        private Task NavigateToLinkToWiFi()
        {
            // Only the device id is passed, which is the same parameter used when opening the
            // linking-status page.
            var parameters = new NavigationParameters
            {
                {NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId}
            };

            return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, parameters);
        }
    }
}
