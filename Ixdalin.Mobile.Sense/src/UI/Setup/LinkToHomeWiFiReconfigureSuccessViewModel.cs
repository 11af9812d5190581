/*
 * Shows the success screen after a device's home Wi‑Fi has been reconfigured and returns the user
 * to either the dashboard or the device's Wi‑Fi settings. Initialize reads two stored settings: a
 * flag for which flow started the reconfiguration, which picks the button text and destination,
 * and the selected serial number, which is used to look up the device for the subtitle and image.
 * The back command first clears and reloads the device cache, then navigates. Initialize must run
 * before the command, because the command relies on the stored flag and serial number.
 */
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using System.Windows.Input;
using Prism.Navigation;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Events;
using Prism.Events;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.Helpers;
using System;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class LinkToHomeWiFiReconfigureSuccessViewModel : SetupBaseViewModel, IInitialize
{
    private readonly IDeviceManager _deviceManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IEventAggregator _eventAggregator;

    private IDevice? _device;
    private string? _deviceSerialNumber;
    private bool _navigateToDashboard = false;

    public string TxtTitle => I18NManager.Translate("link_to_home_wifi_linking_status_success_title");
    /// <summary>
    /// Before a device is found, the format argument is null, so the subtitle is the translated
    /// message with an empty placeholder.
    /// </summary>
    public string TxtSubtitle => string.Format(I18NManager.Translate("link_to_home_wifi_reconfigure_success_message"), _device?.GetTranslatedDeviceType(I18NManager));
    public string TxtContinue => _navigateToDashboard ?
                                    I18NManager.Translate("link_to_home_wifi_reconfigure_success_back_to_dashboard")
                                    : I18NManager.Translate("link_to_home_wifi_reconfigure_success_back_to_settings");
    public string? LinkingSuccessImage => _device?.GetLinkingSuccessImageName();

    public ICommand CommandBackToSettings { get; }

    public LinkToHomeWiFiReconfigureSuccessViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository)
        : base(dependencyContainer, true)
    {
        _deviceManager = dependencyContainer.DeviceManager;
        _deviceRepository = deviceRepository;
        _eventAggregator = dependencyContainer.EventAggregator;
        CommandBackToSettings = new LockedAsyncCommand(OnBackToSettingsAsync);
    }

    public void Initialize(INavigationParameters parameters)
    {
        // Defaults to false when the setting is missing, so the settings route and label are
        // chosen.
        _navigateToDashboard = SettingsManager.GetSettingValue<bool>(PreferenceConstants.IsReconfigureWifiFlowFromDashboard, false);
        // The getters read the fields directly, so the bound view is told to re-read them once the
        // fields change.
        RaisePropertyChanged(nameof(TxtContinue));

        _deviceSerialNumber = SettingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceSerialNumber);

        // A null or empty serial number, or one with no stored device, leaves _device null and
        // raises error E9000.
        if (!string.IsNullOrEmpty(_deviceSerialNumber) && _deviceRepository.GetDeviceBySerialNumber(_deviceSerialNumber) is IDevice device)
        {
            _device = device;
            RaisePropertyChanged(nameof(TxtSubtitle));
            RaisePropertyChanged(nameof(LinkingSuccessImage));
        }
        else
        {
            // should never come to this point.
            HandleError(null, ErrorCode.E9000.ToString(), null, null);
        }
    }

    private async Task OnBackToSettingsAsync()
    {
        IsBusy = true;

        // First clear the cached devices and reload them
        await _deviceManager.ClearCacheAndReload();

        // This branch returns early, so the menu event at the end is not published after dashboard
        // navigation.
        if (_navigateToDashboard)
        {
            IsBusy = false;
            await NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard);
            return;
        }
        else
        {
            // Get the device again, since this new object was recreated from the cloud. 
            var deviceToLink = _deviceRepository.GetDeviceBySerialNumber(_deviceSerialNumber!);
            if (deviceToLink != null)
            {
                // The phone's current Wi‑Fi SSID lookup is passed as a delegate along with the
                // refreshed device's Id.
                await _deviceManager.CreateConnectionInfoForDeviceAsync(deviceToLink!.Id, WifiConnectionHelper.GetPhoneWifiSsidAsync);
                IsBusy = false;

                var navParams = new NavigationParameters
                {
                    { NavigationUrlParameters.SelectedDeviceId, deviceToLink!.Device.DeviceId! } // only deviceId has a value. Not the name yet.
                };

                await NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceWifiConfigurationFromDashboard, navParams);
            }
            else
            {
                // should never come to this point.
                HandleError(null, ErrorCode.E9000.ToString(), null, null);
            }
        }

        // Reached after the settings branch, including when the device lookup failed, and marks
        // Settings as the selected menu item.
        _eventAggregator.GetEvent<MenuChangedEvent>().Publish(MenuItemEnum.Settings);
    }
}
