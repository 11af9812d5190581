/*
 * View model for the settings page of one device, which shows a grouped list of actions for it.
 * InitializeAsync looks the device up by the id passed in navigation, builds its connection info,
 * then sets two flags: whether the device is reachable locally and whether the device-details call
 * succeeds. It fetches the title and builds three groups of button cells, greyed out according to
 * those flags. Most command handlers check the same flag before acting, so a greyed cell does
 * nothing when tapped. While the page is visible, it listens for DevicesReloaded and then either
 * returns to device-type selection or goes back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using IDevice = Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces.IDevice;

namespace Ixdalin.Mobile.Sense.UI.Settings;

/// <summary>
/// Prism calls the lifecycle methods: InitializeAsync on first navigation, OnNavigatedTo on each
/// arrival, and OnAppearing/OnDisappearing around visibility, which bracket the event subscription.
/// </summary>
internal class SettingsDeviceDetailsViewModel : SettingsBaseViewModel, IInitializeAsync, INavigationAware, INavigatedAware, IPageLifecycleAware 
{
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IConnectionListener _connectionListener;
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceManager _deviceManager;
    
    /// <summary>
    /// Stays null until InitializeAsync finds the device; every handler below dereferences it with
    /// the null-forgiving operator, relying on that lookup having succeeded.
    /// </summary>
    private IDevice? _device;
    /// <summary>
    /// True only when the device reports LocalConnectivity Available right after its connection
    /// info is created; it gates ventilation/visualisation, installation details, restart and
    /// factory reset, both in cell styling and in the handlers.
    /// </summary>
    private bool _localApiAvailable;
    /// <summary>
    /// Set to true only when the device-details request succeeds with a non-null result; nothing in
    /// this class sets it back to false. It gates unlinking.
    /// </summary>
    private bool _serverApiAvailable;
    
    /// <summary>
    /// Token from the latest OnAppearing subscription, passed back in OnDisappearing so that
    /// subscription is the one removed.
    /// </summary>
    private SubscriptionToken? _devicesReloadedToken;
    
    private string? _txtTitle;
    
    public SettingsDeviceDetailsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
        ISettingsManager settingsManager, IDeviceRepository deviceRepository, IConnectionListener connectionListener,
        IEventAggregator eventAggregator, IDeviceManager deviceManager) : base(dependencyContainer) 
    {
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _connectionListener = connectionListener;
        _eventAggregator = eventAggregator;
        _deviceManager = deviceManager;

        // Each command wraps one handler below; the cells built in InitializeAsync bind to these
        // same instances, so the commands must exist before the cells are created.
        CommandNavigateToVentilationSetup = new LockedAsyncCommand(OnNavigateToVentilationSetupAsync);
        CommandNavigateToVisualisationSetup = new LockedAsyncCommand(OnNavigateToVisualisationSetupAsync);
        CommandNavigateToInstallationDetails = new LockedAsyncCommand(OnNavigateToInstallationDetailsAsync);
        CommandNavigateToWifiConfiguration = new LockedAsyncCommand(OnNavigateToWifiConfigurationAsync);
        CommandRestartDevice = new LockedAsyncCommand(OnRestartDeviceAsync);
        CommandFactoryReset = new LockedAsyncCommand(OnFactoryResetAsync);
        CommandUnlinkDevice = new LockedAsyncCommand(OnUnlinkDeviceAsync);
    }

    public string TxtVentilationSetup => I18NManager.Translate("settings_device_details_ventilation_setup");

    public string TxtVisualisation => I18NManager.Translate("settings_device_details_visualisation_setup");

    public string TxtInstallationDetails =>
        I18NManager.Translate("settings_device_details_installation_details");

    public string TxtWifiConfiguration =>
        I18NManager.Translate("settings_device_details_wifi_configuration");

    public string TxtRestartDevice => I18NManager.Translate("settings_device_details_restart_device");

    public string TxtFactoryReset => I18NManager.Translate("settings_device_details_factory_reset");

    public string TxtUnlinkDevice => I18NManager.Translate("settings_device_details_unlink_device");

    public string TxtUnactiveInternetMessage => I18NManager.Translate("settings_device_details_unactive_internet_message");

    public string TxtUnlinkDeviceMessage => I18NManager.Translate("settings_device_details_unlink_device_message");

    public string TxtUnlink => I18NManager.Translate("settings_device_details_unlink");

    public string TxtRestartDeviceMessage => I18NManager.Translate("settings_device_details_restart_device_message");

    public string TxtFactoryResetMessage => I18NManager.Translate("settings_device_details_factory_reset_message");

    public string TxtEmptyListMessage => I18NManager.Translate("settings_device_details_empty_list_message");

    public ICommand CommandNavigateToVentilationSetup { get; }

    public ICommand CommandNavigateToVisualisationSetup { get; }

    public ICommand CommandNavigateToInstallationDetails { get; }

    public ICommand CommandNavigateToWifiConfiguration { get; }

    public ICommand CommandRestartDevice { get; }

    public ICommand CommandFactoryReset { get; }

    public ICommand CommandUnlinkDevice { get; }

    /// <summary>
    /// Bound title; SetProperty raises change notification so it can be updated after load, for
    /// example when returning from another page with a new name.
    /// </summary>
    public string? TxtTitle 
    {
        get => _txtTitle;
        set => SetProperty(ref _txtTitle, value);
    }

    
    /// <summary>
    /// Order matters: connection info is created before the local flag is read, and both flags are
    /// set before any cell is built, because the cell colours and arrows are fixed at creation
    /// time.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters) 
    {
        IsBusy = true;
        
        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);

        // Unknown id: the title falls back to the name passed in navigation, error E9000 is
        // reported and the empty-list state is shown. IsBusy is cleared here because the early
        // return skips the normal reset at the end.
        if (_device is null)
        {
            TxtTitle = parameters.GetValue<string>(NavigationUrlParameters.DeviceName);
            HandleError(null, "E9000");
            IsEmptyList = true;
            IsBusy = false;
            return;
        }

        // Awaited so the LocalConnectivity value read next reflects this connection info; the
        // phone Wi-Fi SSID lookup is passed as a delegate, not called here.
        await _deviceManager.CreateConnectionInfoForDeviceAsync(_device.Id,
            WifiConnectionHelper.GetPhoneWifiSsidAsync);
        
        _localApiAvailable = _device.LocalConnectivity == LocalConnectivityEnum.Available;

        // Used as a probe of the server API: a failed call or a null result leaves
        // _serverApiAvailable unchanged, which is false on first load.
        var deviceDetailsResponse = await _device.WifiConfigurationManager.GetDeviceDetailsAsync();
        if (deviceDetailsResponse.IsSuccess && deviceDetailsResponse.Result is not null)
        {
            _serverApiAvailable = true;
        }
        
        var nameResponse = await _device.InstallationDetailsManager.GetDeviceNameAsync();
        // Example: a successful response "Kitchen" becomes the title; a failed response or an
        // empty string falls back to the DeviceName navigation parameter.
        TxtTitle = nameResponse.IsSuccess && !string.IsNullOrEmpty(nameResponse.Result) ? nameResponse.Result : parameters.GetValue<string>(NavigationUrlParameters.DeviceName);
        
        
        // The first cell depends on device type; the Wi-Fi configuration cell is always styled as
        // enabled, matching its handler, which checks no flag.
        var firstGroupCells = new List<BaseCell>
        {
            CreateVentilationOrVisualisationCell(),
            new GroupedListButtonCell
            {
                Title = TxtInstallationDetails,
                CommandOnClick = CommandNavigateToInstallationDetails,
                Icon = "\uE901",
                ShowRightArrow = _localApiAvailable,
                IconColor = _localApiAvailable ? SenseColors.BlueForeground : SenseColors.LightGreyBackground,
                TitleColor = _localApiAvailable ? Colors.Black : SenseColors.LightGreyBackground
            },
            new GroupedListButtonCell
            {
                Title = TxtWifiConfiguration,
                CommandOnClick = CommandNavigateToWifiConfiguration,
                Icon = "\uE93A",
                IconColor = SenseColors.BlueForeground,
                TitleColor = Colors.Black
            }
        };

        // Restart and factory reset have no icon, and only their title colour and arrow reflect
        // local availability.
        var secondGroupCells = new List<BaseCell>
        {
            new GroupedListButtonCell
            {
                Title = TxtRestartDevice,
                CommandOnClick = CommandRestartDevice,
                ShowRightArrow = _localApiAvailable,
                TitleColor = _localApiAvailable ? SenseColors.BlueForeground : SenseColors.LightGreyBackground
            },
            new GroupedListButtonCell
            {
                Title = TxtFactoryReset,
                CommandOnClick = CommandFactoryReset,
                ShowRightArrow = _localApiAvailable,
                TitleColor = _localApiAvailable ? SenseColors.BlueForeground : SenseColors.LightGreyBackground
            }
        };
        
        // Unlinking uses the red error colour when the server API answered, and grey otherwise.
        var thirdGroupCells = new List<BaseCell> 
        {
            new GroupedListButtonCell
            {
                Title = TxtUnlinkDevice,
                CommandOnClick = CommandUnlinkDevice,
                Icon = "\uE914",
                ShowRightArrow = _serverApiAvailable,
                IconColor = _serverApiAvailable ? SenseColors.ErrorTextRed : SenseColors.LightGreyBackground,
                TitleColor = _serverApiAvailable ? SenseColors.ErrorTextRed : SenseColors.LightGreyBackground
            }
        };

        // Each group is wrapped by CreateCellsGroup and appended in order, and Items is replaced
        // in one call so the list updates at once.
        var items = new List<BaseCell>();
        items.AddRange(CreateCellsGroup(firstGroupCells));
        items.AddRange(CreateCellsGroup(secondGroupCells));
        items.AddRange(CreateCellsGroup(thirdGroupCells));
        
        Items.ReplaceWith(items);

        IsBusy = false;
    }

    /// <summary>
    /// Only back navigation is handled: the connection listener is restarted for the Settings
    /// location, and a DeviceName returned by the previous page replaces the title. When the
    /// returning page sends no name, the current title stays.
    /// </summary>
    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // When the user navigates back on this view, we need to start the connection listener again
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            _connectionListener.StartListeningToChanges(WifiConnectionHelper.GetPhoneWifiSsidAsync, AppLocationEnum.Settings);
            
            var deviceName = parameters.GetValue<string>(NavigationUrlParameters.DeviceName);
            if (deviceName is not null)
            {
                TxtTitle = deviceName;
            }
        }
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }
    
    /// <summary>
    /// Subscribes on every appearance and delivers on the UI thread, since the handler sets bound
    /// properties and navigates.
    /// </summary>
    public void OnAppearing()
    {
        _devicesReloadedToken = _eventAggregator.GetEvent<DevicesReloaded>()
            .Subscribe(HandleDevicesReloadFinished, ThreadOption.UIThread);
    }
    
    /// <summary>
    /// Removes the subscription made in OnAppearing, so the handler runs only while this page is
    /// visible.
    /// </summary>
    public void OnDisappearing()
    {
        _eventAggregator.GetEvent<DevicesReloaded>().Unsubscribe(_devicesReloadedToken);
    }

    /// <summary>
    /// Maps the device type to one cell: Waves and HealthBoxGo get ventilation setup, Sense gets
    /// visualisation setup, and any other type throws NotSupportedException. It needs _device
    /// already set.
    /// </summary>
    private GroupedListButtonCell CreateVentilationOrVisualisationCell() 
    {
        switch (_device!.Device.DeviceType) {
            // The "or" pattern matches either type, so both share the ventilation cell.
            case DeviceType.Waves or DeviceType.HealthBoxGo:
                return new GroupedListButtonCell
                {
                    Title = TxtVentilationSetup,
                    CommandOnClick = CommandNavigateToVentilationSetup,
                    Icon = "\uE938",
                    ShowRightArrow = _localApiAvailable,
                    IconColor = _localApiAvailable
                        ? SenseColors.BlueForeground
                        : SenseColors.LightGreyBackground,
                    TitleColor = _localApiAvailable ? Colors.Black : SenseColors.LightGreyBackground
                };
            case DeviceType.Sense:
                return new GroupedListButtonCell
                {
                    Title = TxtVisualisation,
                    CommandOnClick = CommandNavigateToVisualisationSetup,
                    Icon = "\uE963",
                    ShowRightArrow = _localApiAvailable,
                    IconColor = _localApiAvailable
                        ? SenseColors.BlueForeground
                        : SenseColors.LightGreyBackground,
                    TitleColor = _localApiAvailable ? Colors.Black : SenseColors.LightGreyBackground
                };
            default:
                throw new NotSupportedException($"DeviceType is not yet supported.");
        }
    }
    
    /// <summary>
    /// Uses the same flag as the cell styling; when it is false a completed task is returned and
    /// nothing happens. Navigation is modal and animated, carrying the device id.
    /// </summary>
    private Task OnNavigateToVentilationSetupAsync() 
    {
        if (_localApiAvailable)
        {
            var navigationParams = new NavigationParameters()
            {
                { NavigationUrlParameters.SelectedDeviceId, _device!.Id },
                { "useModalNavigation", true },
                { "animated", true }
            };

            return NavigationService.NavigateAsync(NavigationUrls.SettingsVentilationSetup, navigationParams);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Same guard and modal parameters as ventilation setup, but targets the visualisation setup
    /// page.
    /// </summary>
    private Task OnNavigateToVisualisationSetupAsync()
    {
        if (_localApiAvailable)
        {
            
            var navigationParams = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _device!.Id },
                { "useModalNavigation", true },
                { "animated", true }
            };

            return NavigationService.NavigateAsync(NavigationUrls.SettingsVisualisationSetup, navigationParams);
        }
        return Task.CompletedTask;
    }

    private Task OnNavigateToInstallationDetailsAsync() 
    {
        if (_localApiAvailable)
        {
            // Unlike the cell builder, each type has its own installation-details page; an unknown
            // type throws before any navigation.
            var url = _device!.Device.DeviceType switch
            {
                DeviceType.Waves => NavigationUrls.SettingsWavesInstallationDetails,
                DeviceType.Sense => NavigationUrls.SettingsSenseInstallationDetails,
                DeviceType.HealthBoxGo => NavigationUrls.SettingsHealthboxGoInstallationDetails,
                _ => throw new NotSupportedException($"DeviceType is not yet supported.")
            };

            var navigationParams = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, _device.Id },
                { "useModalNavigation", true },
                { "animated", true }
            };

            return NavigationService.NavigateAsync(url, navigationParams);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Has no availability check and passes no modal parameters, so Wi-Fi configuration opens with
    /// the default navigation for any loaded device.
    /// </summary>
    private Task OnNavigateToWifiConfigurationAsync() 
    {
        var navigationParams = new NavigationParameters()
        {
            { NavigationUrlParameters.SelectedDeviceId,  _device!.Id }
        };

        return NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceWifiConfiguration, navigationParams);
    }

    /// <summary>
    /// Requires local availability and user confirmation. IsBusy is set around the restart call; on
    /// failure the response goes to HandleError, and on success it waits the device's reset delay
    /// before clearing busy.
    /// </summary>
    private async Task OnRestartDeviceAsync() 
    {
        if (_localApiAvailable)
        {
            var result = await PageDialogService.DisplayAlertAsync(TxtRestartDevice, TxtRestartDeviceMessage,
                TxtOk, TxtCancel);
        
            // User clicked OK
            if (result)
            {
                IsBusy = true;
                var restartResult = await _device!.InstallationDetailsManager.RestartDevice();
                if (!restartResult.IsSuccess)
                {
                    HandleError(null, null, null, restartResult);
                }
                else
                {
                    // Leave a chance for the device to restart before allowing another command
                    await Task.Delay(_device!.GetResetDelayInMilliseconds());
                }
                // Reached after either branch, so busy is cleared whether the restart failed or
                // the delay finished.
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// After confirmation, the device id is stored as the SelectedDeviceId setting and also passed
    /// as a navigation parameter to the factory reset page; no device call happens here.
    /// </summary>
    private async Task OnFactoryResetAsync()
    {
        if (_localApiAvailable)
        {
            var result = await PageDialogService.DisplayAlertAsync(TxtFactoryReset, TxtFactoryResetMessage, TxtOk, TxtCancel);
        
            // User clicked OK
            if (result)
            {
                _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceId, _device!.Id.ToString());
                var navigationParameters = new NavigationParameters()
                {
                    { NavigationUrlParameters.SelectedDeviceId, _device.Id }
                };
            
                await NavigationService.NavigateAsync(NavigationUrls.SettingsFactoryReset, navigationParameters);
            }
        }
    }

    /// <summary>
    /// Gated by the server flag rather than the local one. The confirm button uses the unlink
    /// label, and a failed removal is reported through HandleError.
    /// </summary>
    private async Task OnUnlinkDeviceAsync()
    {
        if (_serverApiAvailable)
        {
            var result = await PageDialogService.DisplayAlertAsync(TxtUnlinkDevice, TxtUnlinkDeviceMessage, TxtUnlink, TxtCancel);
        
            // User clicked OK
            if (result)
            {
                IsBusy = true;
                var unlinkResponse = await _device!.DeviceLinkingManager.RemoveDeviceFromAccountAsync();
                if (!unlinkResponse.IsSuccess)
                {
                    HandleError(null, null, null, unlinkResponse);
                }
                // Cleared on both success and failure; this method does not navigate after a
                // successful unlink.
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// async void because it is an event callback. It clears busy, then reads the repository: with
    /// no devices left it goes to device-type selection, and otherwise it goes back one page.
    /// </summary>
    private async void HandleDevicesReloadFinished()
    {
        IsBusy = false;
        
        // Query the repository one last time to see if the user has no devices left
        // Because if so, we want to take the user back to the choose type page
        var devices = _deviceRepository.GetAllDevices();
        if (devices.IsNullOrEmpty())
        {
            // Stored as false before navigating into the setup flow, so that flow is shown without
            // its skip button.
            _settingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, false);
            await NavigationService.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
        }
        else
        {
            await NavigationService.GoBackAsync();
        }
    }
}
