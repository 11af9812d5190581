/*
 * Runs the setup step that asks a device to join the user's chosen home Wi-Fi network, then picks
 * the next screen from the result. Initialize reads the chosen network, device id and credentials
 * from navigation parameters and loads the device. OnNavigatedTo subscribes to connectivity
 * changes and starts linking. The linking flow and the connectivity handler can both navigate
 * away. The shared _hasNavigated flag is set by forward navigations and checked after each await,
 * so a path that resumes late does not navigate a second time.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;
internal class LinkToHomeWiFiLinkingViewModel : SetupBaseViewModel, IInitialize, INavigationAware
{
    private readonly IDeviceRepository _deviceRepository;

    private readonly IDeviceLocationManager _deviceLocationManager;

    private WifiModel? _selectedWifi;

    private Guid _deviceId;

    private IDevice? _device;

    private string? _username;

    private string? _password;

    /// <summary>
    /// Reset on every OnNavigatedTo, so coming back to this page allows a fresh linking attempt.
    /// </summary>
    private bool _hasNavigated;

    public LinkToHomeWiFiLinkingViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceRepository deviceRepository,
        IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
    {
        _deviceRepository = deviceRepository;
        _deviceLocationManager = deviceLocationManager;
    }

    public string TxtTitle => I18NManager.Translate("link_to_home_wifi_linking_title");

    /// <summary>
    /// Both this and ConfigurationSquareImage depend on _device, which stays null until Initialize
    /// loads it.
    /// </summary>
    public string TxtSubtitle => string.Format(I18NManager.Translate("link_to_home_wifi_linking_subtitle"), _device?.GetTranslatedDeviceType(I18NManager));

    public string? ConfigurationSquareImage => _device?.GetConfigurationSquareImageName();

    public void Initialize(INavigationParameters parameters)
    {
        _selectedWifi = parameters.GetValue<WifiModel>(NavigationUrlParameters.SelectedWifi);
        _deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _username = parameters.GetValue<string>(NavigationUrlParameters.WifiUsername);
        _password = parameters.GetValue<string>(NavigationUrlParameters.WifiPassword);
        _device = _deviceRepository.GetDeviceById(_deviceId);

        if (_device is null)
        {
            // Later steps need the device, so a missing device is
            // reported here.
            HandleError(null, "E9000");
        }

        // The bound texts and image were computed before the device was loaded, so the view is
        // told to read them again.
        RaisePropertyChanged(nameof(TxtSubtitle));
        RaisePropertyChanged(nameof(ConfigurationSquareImage));
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Pairs with the subscription in OnNavigatedTo, so the handler cannot navigate from a page
        // that is no longer shown.
        Microsoft.Maui.Networking.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
    }

    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        Microsoft.Maui.Networking.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        _hasNavigated = false;
        // A missing device was already reported in Initialize, so no linking is attempted. The
        // connectivity handler stays subscribed.
        if (_device is null)
        {
            return;
        }

        await AuthoriseDeviceAsync();
    }

    private async System.Threading.Tasks.Task AuthoriseDeviceAsync()
    {
        var linkingResponse = await _device!.WifiLinkingManager.LinkDeviceToHomeWifiAsync(_selectedWifi!.Name, _selectedWifi.WifiSecurity, _username!, _password!);
        // Linking can take a while. If the connectivity handler navigated in the meantime, this
        // result is dropped.
        if (_hasNavigated)
        {
            return;
        }

        if (!linkingResponse.IsSuccess || linkingResponse.Result is null)
        {
            await NavigateBack();
            return;
        }

        var wifiConfiguration = linkingResponse.Result;
        // The device must report the same network name the user chose, compared ignoring case, so
        // "HomeNet" and "homenet" match. Any other name sends the user back with a failure flag.
        if (wifiConfiguration is not null && string.Equals(_selectedWifi.Name, wifiConfiguration.NetworkName, StringComparison.InvariantCultureIgnoreCase))
        {
            _device!.Device.IpAddress = wifiConfiguration.IpAddress;
            _device.Device.MacAddress = wifiConfiguration.MacAddress;
            _device.NetworkSsid = wifiConfiguration.NetworkName;

            var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            // A missing or unknown stored role makes TryParse fail and leaves userRoleType at the
            // enum's default value. That value then decides the branch below.
            Enum.TryParse<RoleTypeEnum>(roleType, out var userRoleType);

            await _device.InstallationDetailsManager.UpdateSoftwareAsync();

            // Checked again because the software update await gives the connectivity handler
            // another chance to navigate first.
            if (_hasNavigated)
            {
                return;
            }

            // Installers go to a success page that receives only the device id. Other roles go to
            // the status page along with the returned configuration.
            if (userRoleType == RoleTypeEnum.Installer)
            {
                _hasNavigated = true;
                var navigationParameters = new NavigationParameters
                {
                    { NavigationUrlParameters.SelectedDeviceId, _device.Device.DeviceId }
                };

                await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingSuccessful, navigationParameters);
            }
            else
            {
                await NavigateToHomeWiFiLinkingStatus(WiFiConnectionStatusEnum.LinkingWasSuccessful, linkingResponse.Result);
            }
        }
        else
        {
            await NavigateBack();
        }
    }

    private async void Connectivity_ConnectivityChanged(object? sender, Microsoft.Maui.Networking.ConnectivityChangedEventArgs e)
    {
        // Events that report no network access are ignored. The phone's Wi-Fi is only checked once
        // some network is reachable.
        if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.None) return;

        if (!await IsLocationAccessible(_deviceLocationManager))
        {
            return;
        }

        var isPhoneConnectedToWifi = await WifiConnectionHelper.IsPhoneConnectedToWifiAsync(_selectedWifi!.Name);
        // If the phone has left the chosen network and no forward navigation has happened yet, the
        // user is sent to the status page to reconnect to the device.
        if (!isPhoneConnectedToWifi && !_hasNavigated)
        {
            await NavigateToHomeWiFiLinkingStatus(WiFiConnectionStatusEnum.ConnectToDevice, null);
        }
    }

    /// <summary>
    /// Returns to the previous page with a failure flag and the chosen network. It does not set
    /// _hasNavigated.
    /// </summary>
    private System.Threading.Tasks.Task NavigateBack()
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.IsLinkingToHomeWifiSuccessful, false },
            { NavigationUrlParameters.SelectedWifi, _selectedWifi! }
        };

        return NavigationService.GoBackAsync(navigationParameters);
    }

    private System.Threading.Tasks.Task NavigateToHomeWiFiLinkingStatus(WiFiConnectionStatusEnum connectionStatus, WifiConfiguration? wifiConfiguration)
    {
        // Set before the await, so the other path sees it at once. wifiConfiguration is null when
        // this is called from the connectivity handler.
        _hasNavigated = true;
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.WifiConfiguration, wifiConfiguration! },
            { NavigationUrlParameters.SelectedDeviceId, _deviceId },
            { NavigationUrlParameters.WiFiConnectionStatus, connectionStatus }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
    }
}
