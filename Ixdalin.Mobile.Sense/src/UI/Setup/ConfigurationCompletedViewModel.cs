using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Represents the ViewModel for the configuration completed page.
/// </summary>
internal class ConfigurationCompletedViewModel : SetupBaseViewModel, IInitializeAsync
{
    private readonly IDeviceLocationManager _deviceLocationManager;

    private ConfigurationDetails _configurationDetails;
    private RoleTypeEnum _userRoleType;
    private IDevice _device;
    private SetupStepProgressCell _stepProgress;
    private CustomIxdalinObservableCollection<BaseCell> _items = new();
    private bool _isConnectedToHomeWifi;
    private string _imageSuccess;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCompletedViewModel"/> class.
    /// </summary>
    /// <param name="dependencyContainer"><see cref="ISetupBaseViewModelDependencyContainer"/>.</param>
    /// <param name="deviceLocationManager">Handles the logic for checking the gps settings.</param>
    public ConfigurationCompletedViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceLocationManager deviceLocationManager)
        : base(dependencyContainer, true)
    {
        _deviceLocationManager = deviceLocationManager;

        // Locked commands keep a second tap from starting a parallel run while one is still in
        // progress.
        CommandLinkToHomeWiFi = new LockedAsyncCommand(OnLinkToHomeWiFiAsync);
        CommandFinish = new LockedAsyncCommand(OnFinishAsync);
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("configuration_sense_completed_title");

    /// <summary>
    /// Gets the subtitle.
    /// </summary>
    public string TxtSubtitle => I18NManager.Translate("configuration_sense_completed_subtitle");

    /// <summary>
    /// Gets the text for the positive action.
    /// </summary>
    public string TxtFinish => I18NManager.Translate("configuration_calibration_status_finish");

    /// <summary>
    /// Gets the txt for the 'Link to home Wi-Fi' button.
    /// </summary>
    public string TxtLinkToHomeWiFi => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_title");

    /// <summary>
    /// Gets the txt for the 'Link to home Wi-Fi' subtitle text.
    /// </summary>
    public string TxtLinkToHomeWiFiSubtitle => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_subtitle");

    /// <summary>
    /// Gets the text of the device type.
    /// </summary>
    public string TxtDeviceType => Device?.GetTranslatedDeviceType(I18NManager);

    /// <summary>
    /// Gets the command for when the 'Link to home Wi-Fi' is tapped.
    /// </summary>
    public ICommand CommandLinkToHomeWiFi { get; }

    /// <summary>
    /// Gets the command for when the navigation button is tapped.
    /// </summary>
    public ICommand CommandFinish { get; }

    /// <summary>
    /// Gets or sets the device for this setup flow.
    /// </summary>
    public IDevice Device
    {
        get => _device;
        set
        {
            // TxtDeviceType is computed from Device, so its change is raised here as well.
            SetProperty(ref _device, value);
            RaisePropertyChanged(nameof(TxtDeviceType));
        }
    }

    /// <summary>
    /// Gets or sets the initial cells.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    /// <summary>
    /// Gets the step progress cell.
    /// </summary>
    public SetupStepProgressCell StepProgress
    {
        get => _stepProgress;
        private set => SetProperty(ref _stepProgress, value);
    }

    /// <summary>
    /// Gets a value indicating whether the device is connected to a known home Wi-Fi.
    /// </summary>
    public bool IsConnectedToHomeWifi
    {
        get => _isConnectedToHomeWifi;
        private set => SetProperty(ref _isConnectedToHomeWifi, value);
    }

    /// <summary>
    /// Gets or sets the name of the image displayed on the success page.
    /// </summary>
    public string ImageSuccess
    {
        get => _imageSuccess;
        set => SetProperty(ref _imageSuccess, value);
    }

    /// <summary>
    /// Invoked when the page is initialized.
    /// </summary>
    /// <param name="parameters"><see cref="INavigationParameters"/>.</param>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        // ConfigurationDetails must be among the parameters; its Device is read directly, so a
        // missing value fails here.
        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
        Device = _configurationDetails.Device;

        string roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        // An empty or unknown stored role leaves _userRoleType at the enum's default value, and no
        // error is raised.
        Enum.TryParse(roleType, out _userRoleType);

        var deviceType = _configurationDetails.Device.Device.DeviceType;
        ImageSuccess = GetSuccessImage(deviceType);
        StepProgress = new SetupStepProgressCell
        {
            BuildingType = _configurationDetails.CurrentBuildingType,
            CurrentStep  = deviceType == DeviceType.Sense ? ConfigurationStepsEnum.LinkWithHomeWifi : ConfigurationStepsEnum.InstallDevice,
            UserRole     = _userRoleType,
            DeviceType   = _configurationDetails.Device.Device.DeviceType
        };
        // The link button is added before the Wi-Fi query so the cell appears without waiting on
        // the device.
        Items.ReplaceWith(new List<BaseCell>
        {
            new ButtonWithSubtitleCell
            {
                Title        = TxtLinkToHomeWiFi,
                Subtitle     = TxtLinkToHomeWiFiSubtitle,
                CommandOnClick = CommandLinkToHomeWiFi
            },
        });

        var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
        // Counts as connected only when the request succeeded, a network name is present and the
        // device has accepted the configuration; a stored name with any other status stays false.
        IsConnectedToHomeWifi = wifiConfigurationResponse.IsSuccess && !wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty() &&
                                wifiConfigurationResponse.Result.Status == WifiStateEnum.Connected;
    }

    /// <summary>
    /// Maps the device type to the success image name; other types get an empty name.
    /// </summary>
    private string GetSuccessImage(DeviceType deviceType)
    {
        switch (deviceType)
        {
            case DeviceType.Sense:
                return "ic_linking_success_sense";
            case DeviceType.HealthBoxGo:
                return "ic_configuration_success_healthbox_go";
        }

        return string.Empty;
    }

    private async Task OnLinkToHomeWiFiAsync()
    {
        // The flag is cleared straight after the query so navigation runs without the busy
        // indicator; if the query throws, it stays set.
        IsBusy = true;
        var wifiConfigurationResponse = await _configurationDetails.Device.WifiConfigurationManager.GetWifiConfigurationAsync();
        IsBusy = false;

        // The home-Wi-Fi flow is entered from the start whenever the device reports no network
        // name or the request fails, and always for installers, even if a network is already
        // stored; only other roles with an existing network go on to the status or add-device
        // steps.
        if (!(wifiConfigurationResponse.IsSuccess && !wifiConfigurationResponse.Result.NetworkName.IsNullOrEmpty()) ||
            _userRoleType == RoleTypeEnum.Installer)
        {
            await NavigateToLinkToWiFi();
        }
        else if (await IsLocationAccessible(_deviceLocationManager))
        {
            // The linking status page needs the phone to be on the device's own network, matched
            // by warranty number; otherwise the user is sent to add the device first.
            bool isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_configurationDetails.Device.Device.WarrantyNumber);
            if (isPhoneConnectedToDevice)
            {
                // The configuration just read is passed on so the status page starts from the
                // network the device reports.
                await NavigateToHomeWiFiLinkingStatus(wifiConfigurationResponse.Result);
            }
            else
            {
                await NavigateToAddDevice();
            }
        }
    }

    private Task OnFinishAsync()
    {
        // IsInstalling tells the dashboard it is being opened at the end of the setup flow.
        var navigationParams = new NavigationParameters { { NavigationUrlParameters.IsInstalling, true } };
        return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParams);
    }

    private Task NavigateToLinkToWiFi()
    {
        // The building type is passed so the Wi-Fi linking flow keeps the same setup context.
        var navParameters = new NavigationParameters
        {
            { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId },
            { NavigationUrlParameters.BuildingType, _configurationDetails.CurrentBuildingType }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFi, navParameters);
    }

    private Task NavigateToHomeWiFiLinkingStatus(WifiConfiguration wifiConfiguration)
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.WifiConfiguration, wifiConfiguration },
            { NavigationUrlParameters.SelectedDeviceId,  _configurationDetails.Device.Device.DeviceId },
            { NavigationUrlParameters.WiFiConnectionStatus, WiFiConnectionStatusEnum.ConnectWithHomeWiFi }
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinkingStatus, navigationParameters);
    }

    private Task NavigateToAddDevice()
    {
        var navigationParameters = new NavigationParameters
        {
            { NavigationUrlParameters.SelectedDeviceId, _configurationDetails.Device.Device.DeviceId },
        };

        return NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiAddDevice, navigationParameters);
    }
}
