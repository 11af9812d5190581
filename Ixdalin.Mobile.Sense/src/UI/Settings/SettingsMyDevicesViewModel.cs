/*
 * Shows the devices linked to the user in three sections by device type, with an offline notice
 * when there is no internet and a button that starts adding a device. InitializeAsync builds empty
 * groups, loads devices, then starts the connection listener. Returning to the page by back
 * navigation loads everything again. Device names are fetched online and cached on the device, and
 * the cached name is used offline. Online status also decides cell colors, arrows and whether
 * tapping a device navigates.
 */
namespace Ixdalin.Mobile.Sense.UI.Settings;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Constants;
using Core.Logic.Managers;
using Core.Ui.Models.CellModels;
using DependencyContainers.Interfaces;
using Extensions;
using Helpers;
using Logic.Devices.Enums;
using Logic.Enums;
using Logic.Managers;
using Logic.Managers.Devices.Interfaces;
using Logic.Managers.Interfaces;
using Logic.Repositories;
using Logic.Repositories.Interfaces;
using Microsoft.Maui.Graphics;
using Models.CellModels;
using Models.Enums;
using Prism.Navigation;

internal class SettingsMyDevicesViewModel : SettingsBaseViewModel, INavigationAware, IInitializeAsync
{
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IConnectionListener _connectionListener;
    private readonly IConnectivityManager _connectivityManager;
    private readonly ICodeListManager _codeListManager;

    /// <summary>
    /// Each field holds one device type's cells already wrapped by CreateCellsGroup with its
    /// header. LoadItems concatenates them in this order.
    /// </summary>
    private List<BaseCell> _senseDevicesGroup;
    private List<BaseCell> _wavesDevicesGroup;
    private List<BaseCell> _healthboxGoDevicesGroup;
    /// <summary>
    /// Updated at the start of every LoadDevicesAsync call. Name lookup, cell styling and tap
    /// navigation all read it.
    /// </summary>
    private bool _hasValidInternetConnection;

    public string TxtTitle => I18NManager.Translate("settings_my_devices");
    public string TxtSense => I18NManager.Translate("settings_my_devices_sense").ToUpper();
    public string TxtNoSenseDevices => I18NManager.Translate("settings_my_devices_no_sense_devices");
    public string TxtWaves => I18NManager.Translate("settings_my_devices_waves").ToUpper();
    public string TxtNoWavesDevices => I18NManager.Translate("settings_my_devices_no_waves_devices");
    public string TxtHealthboxGo => I18NManager.Translate("settings_my_devices_hbgo").ToUpper();
    public string TxtNoHealthboxGoDevices => I18NManager.Translate("settings_my_devices_no_hbgo_devices");
    public string TxtAddDevice => I18NManager.Translate("settings_my_devices_add_device");
    public string TxtInternetUnavailable => I18NManager.Translate("settings_internet_unavailable_disclaimer");

    public ICommand CommandNavigateToDevice { get; }
    public ICommand CommandAddDevice { get; }

    public SettingsMyDevicesViewModel(
        ISettingsBaseViewModelDependencyContainer dependencyContainer,
        ISettingsManager settingsManager,
        IDeviceRepository deviceRepository,
        IConnectionListener connectionListener,
        IConnectivityManager connectivityManager,
        ICodeListManager codeListManager) :
        base(dependencyContainer)
    {
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _connectionListener = connectionListener;
        _connectivityManager = connectivityManager;
        _codeListManager = codeListManager;

        // The parameter is the nullable (Id, Name) tuple that each device cell supplies.
        CommandNavigateToDevice = new LockedAsyncCommand<(Guid Id, string Name)?>(OnNavigateToDeviceAsync);
        CommandAddDevice = new LockedAsyncCommand(OnAddDeviceAsync);
    }

    #region IInitializeAsync

    /// <summary>
    /// The groups start empty so the fields hold lists before the first load. The connection
    /// listener is started only after that load finishes.
    /// </summary>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        _senseDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtSense, false, true, false, true);
        _wavesDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtWaves, false, true, false, true);
        _healthboxGoDevicesGroup = CreateCellsGroup(new List<BaseCell>(), TxtHealthboxGo, false, true, false, true);
        await LoadDevicesAsync();

        _connectionListener.StartListeningToChanges(WifiConnectionHelper.GetPhoneWifiSsidAsync, AppLocationEnum.Settings);
    }

    #endregion

    /// <summary>
    /// Rebuilds the whole list each time: the offline notice if needed, the Sense, Waves and
    /// HealthboxGo sections, then the add-device button. Items is replaced in a single call.
    /// </summary>
    private void LoadItems()
    {
        var cells = new List<BaseCell>();

        if (!_hasValidInternetConnection)
        {
            var noInternetDescriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtInternetUnavailable
            };
            cells.AddRange(CreateCellsGroup(new List<BaseCell> { noInternetDescriptionCell }, null, true, false, false, false));
        }

        cells.AddRange(_senseDevicesGroup);
        cells.AddRange(_wavesDevicesGroup);
        cells.AddRange(_healthboxGoDevicesGroup);
        cells.AddRange(CreateCellsGroup(new List<BaseCell>
        {
            new GroupedListButtonCell
            {
                Title = TxtAddDevice,
                TitleColor = SenseColors.BlueForeground,
                Icon = "\uE96A",
                IconColor = SenseColors.BlueForeground,
                CommandOnClick = CommandAddDevice,
                ShowRightArrow = false
            }
        }, null, false, true, true, true));

        Items.ReplaceWith(cells);
    }

    /// <summary>
    /// The internet check runs first because CreateDevicesSectionAsync uses its result to choose
    /// between fetched and cached names.
    /// </summary>
    private async Task LoadDevicesAsync()
    {
        IsBusy = true;

        _hasValidInternetConnection = await _connectivityManager.HasValidInternetConnectionAsync();

        var devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);

        var senseDevicesSectionCells = new List<BaseCell>();
        var wavesDevicesSectionCells = new List<BaseCell>();
        var healthboxGoDevicesSectionCells = new List<BaseCell>();

        // With no linked devices, all three sections stay empty and each gets the placeholder
        // below.
        if (!devices.IsNullOrEmpty())
        {
            senseDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.Sense));
            wavesDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.Waves));
            healthboxGoDevicesSectionCells = await CreateDevicesSectionAsync(devices.Where(x => x.Device.DeviceType == Sdk.Core.Models.DeviceType.HealthBoxGo));
        }

        var showSenseFooterSeparator = true;
        var showWavesFooterSeparator = true;
        var showHealthboxGoFooterSeparator = true;

        // A section is empty either when no device has that type or when a name lookup failed. It
        // then gets a centered description cell, and its footer separator flag, the fourth
        // CreateCellsGroup argument, is turned off.
        if (senseDevicesSectionCells.IsNullOrEmpty())
        {
            senseDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoSenseDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showSenseFooterSeparator = false;
        }

        if (wavesDevicesSectionCells.IsNullOrEmpty())
        {
            wavesDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoWavesDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showWavesFooterSeparator = false;
        }

        if (healthboxGoDevicesSectionCells.IsNullOrEmpty())
        {
            healthboxGoDevicesSectionCells.Add(new GroupedListDescriptionCell
            {
                Description = TxtNoHealthboxGoDevices,
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HasSmallTopSpacing = true,
            });

            showHealthboxGoFooterSeparator = false;
        }

        _senseDevicesGroup = CreateCellsGroup(senseDevicesSectionCells, TxtSense, false, showSenseFooterSeparator, false, true);
        _wavesDevicesGroup = CreateCellsGroup(wavesDevicesSectionCells, TxtWaves, false, showWavesFooterSeparator, false, true);
        _healthboxGoDevicesGroup = CreateCellsGroup(healthboxGoDevicesSectionCells, TxtHealthboxGo, false, showHealthboxGoFooterSeparator, false, true);

        LoadItems();

        IsBusy = false;
    }

    /// <summary>
    /// Builds one button cell per device. The name comes from the device when online and from the
    /// cached name when offline.
    /// </summary>
    private async Task<List<BaseCell>> CreateDevicesSectionAsync(IEnumerable<Logic.Managers.Devices.Interfaces.IDevice> devices)
    {
        if (devices.IsNullOrEmpty())
        {
            return new List<BaseCell>();
        }

        var devicesSectionCells = new List<BaseCell>();

        foreach (var device in devices)
        {
            string deviceName;
            if (_hasValidInternetConnection)
            {
                var nameResponse = await device.InstallationDetailsManager.GetDeviceNameAsync();

                // Caching the fetched name on the device lets a later offline load still show it.
                if (nameResponse.IsSuccess && !string.IsNullOrEmpty(nameResponse.Result))
                {
                    device.CachedDeviceName = nameResponse.Result;
                    deviceName = nameResponse.Result;
                }
                else
                {
                    // One failed lookup discards the whole section, not just that device. For
                    // example, with three Waves devices where the second name lookup fails, no
                    // Waves cells are returned and LoadDevicesAsync shows the no-Waves
                    // placeholder.
                    HandleError(null, null, null, nameResponse);
                    return new List<BaseCell>();
                }
            }
            else
            {
                // Offline, only a cached name is accepted. A device that never had its name
                // fetched reports an error and empties its section in the same way.
                if (!string.IsNullOrEmpty(device.CachedDeviceName))
                {
                    deviceName = device.CachedDeviceName;
                }
                else
                {
                    HandleError(null, "E9001");
                    return new List<BaseCell>();
                }
            }

            // Offline cells are drawn grey without an arrow. The command is still attached, but
            // OnNavigateToDeviceAsync ignores taps while offline.
            devicesSectionCells.Add(new GroupedListButtonCell
            {
                Title = deviceName,
                TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
                ShowRightArrow = _hasValidInternetConnection,
                CommandOnClick = CommandNavigateToDevice,
                CommandOnClickParameter = (device.Id, deviceName),
            });
        }

        (devicesSectionCells.Last() as GroupedListButtonCell).ShowSeparator = false;

        // Before returning, the last cell's separator is hidden. The early return for an empty
        // input keeps Last from running on an empty list.
        return devicesSectionCells;
    }

    /// <summary>
    /// Navigates only when online and a tuple was passed; otherwise it completes at once. The
    /// device id is also stored as a setting before the details page opens.
    /// </summary>
    private Task OnNavigateToDeviceAsync((Guid Id, string Name)? tuple)
    {
        if (_hasValidInternetConnection && tuple != null)
        {
            _settingsManager.SetSettingValue(PreferenceConstants.SettingsSelectedDeviceId, tuple.Value.Id.ToString());

            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, tuple.Value.Id },
                { NavigationUrlParameters.DeviceName, tuple.Value.Name }
            };

            return NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceDetails, navigationParameters);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Country codes are loaded before the setup flow starts. The flag set here asks the
    /// configuration flow to show a skip button.
    /// </summary>
    private async Task OnAddDeviceAsync()
    {
        await _codeListManager.GetCountriesAsync();

        _settingsManager.SetSettingValue(PreferenceConstants.ShowSkipButtonOnConfigurationFlow, true);

        await NavigationService.NavigateAsync(NavigationUrls.SetupSelectDeviceType);
    }

    #region INavigatedAware

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    /// <summary>
    /// Only back navigation triggers a reload, so returning from device details or setup refreshes
    /// names and sections. The first load happens in InitializeAsync.
    /// </summary>
    public async void OnNavigatedTo(INavigationParameters parameters)
    {
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            await LoadDevicesAsync();
        }
    }

    #endregion
}
