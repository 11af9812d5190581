/*
 * Builds a settings page that shows one device's Wi-Fi state (status, network name, signal, IP and
 * MAC address) and offers a button to reconfigure its Wi-Fi. InitializeAsync finds the device from
 * a navigation parameter, then CreateItemsAsync asks the device for its client-mode status, its
 * Wi-Fi configuration and, when needed, its access-point status, storing the answers in private
 * fields. CreateWifiConfigurationCells reads those fields to choose the status text and colour,
 * and CreateCells turns each non-empty value into a row. The reconfigure command writes flow flags
 * and device identity to settings, then navigates to a setup route chosen by the communication
 * mode found earlier.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Graphics;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.UI.Settings;

/// <summary>
/// View model behind the device Wi-Fi configuration settings page. Initialization must finish
/// before the cells or the command can use the device fields.
/// </summary>
internal class SettingsDeviceWifiConfigurationViewModel : SettingsBaseViewModel, IInitializeAsync
{
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceLocationManager _deviceLocationManager;
    /// <summary>
    /// Placeholder shown in a row whose value is unknown. Unlike null or empty, it still produces a
    /// visible row in CreateCells.
    /// </summary>
    private const string Dash = "-";

    #region Constructor

    public SettingsDeviceWifiConfigurationViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
        ISettingsManager settingsManager,
        IDeviceRepository deviceRepository,
        IDeviceLocationManager deviceLocationManager)
        : base(dependencyContainer)
    {
        _settingsManager = settingsManager;
        _deviceRepository = deviceRepository;
        _deviceLocationManager = deviceLocationManager;

        // Bound to the reconfigure button cell added in CreateItemsAsync.
        CommandReconfigureWifi = new LockedAsyncCommand(OnReconfigureWifiAsync);
    }

    #endregion Constructor
    
    #region Private Properties
    
    /// <summary>
    /// Set in InitializeAsync. When it is null the page shows the empty-list state and no cells are
    /// built.
    /// </summary>
    private Logic.Managers.Devices.Interfaces.IDevice? _device;
    /// <summary>
    /// Set only when the local API is available. Otherwise it keeps its default value, which the
    /// reconfigure command still switches on.
    /// </summary>
    private CommunicationModeEnum _communicationMode;
    private bool _localApiAvailable;
    /// <summary>
    /// Copied from the client-mode InternetConnection flag. In client mode it decides between a
    /// linked status and Failed.
    /// </summary>
    private bool _deviceHasNetworkAvailable;
    /// <summary>
    /// True only when the client-mode ping result exists and reports no error.
    /// </summary>
    private bool _deviceHasActiveInternetConnection;
    private WifiConfiguration? _wifiConfiguration;
    /// <summary>
    /// These four display values can be filled by several responses in turn. A later successful
    /// response overwrites an earlier one.
    /// </summary>
    private string _networkName;
    private string _networkSignal;
    private string _ipAddress;
    private string _macAddress;
    #endregion
    
    #region Translations

    public string TxtTitle => I18NManager.Translate("settings_device_details_wifi_configuration");
    public string TxtStatus => I18NManager.Translate("settings_device_wifi_configuration_status");
    public string TxtNetwork => I18NManager.Translate("settings_device_wifi_configuration_network");
    public string TxtNetworkSignal => I18NManager.Translate("settings_device_wifi_configuration_network_signal");
    public string TxtIpAddress => I18NManager.Translate("settings_device_wifi_configuration_ip_address");
    public string TxtMacAddress => I18NManager.Translate("settings_device_wifi_configuration_mac_address");
    public string TxtReconfigureWifi => I18NManager.Translate("settings_device_wifi_configuration_reconfigure_wifi");
    public string TxtLinked => I18NManager.Translate("settings_device_wifi_configuration_linked");
    public string TxtLinkedNoInternet => I18NManager.Translate("settings_device_wifi_configuration_linked_no_internet");
    public string TxtNotLinked => I18NManager.Translate("settings_device_wifi_configuration_not_linked");
    public string TxtFailed => I18NManager.Translate("settings_device_wifi_configuration_failed");
    public string TxtStrong => I18NManager.Translate("settings_device_wifi_configuration_strong");
    public string TxtFair => I18NManager.Translate("settings_device_wifi_configuration_fair");
    public string TxtWeak => I18NManager.Translate("settings_device_wifi_configuration_weak");
    public string TxtOnline => I18NManager.Translate("settings_device_wifi_configuration_online");
    public string TxtOffline => I18NManager.Translate("settings_device_wifi_configuration_offline");
    public string TxtReconfigureWifiMessage => I18NManager.Translate("settings_device_wifi_configuration_reconfigure_wifi_message");
    public string TxtEmptyListMessage => I18NManager.Translate("settings_wifi_configuration_empty_list_message");
    #endregion

    #region Public Properties

    public ICommand CommandReconfigureWifi { get; }

    #endregion
    
    #region Initialize
    
    public async Task InitializeAsync(INavigationParameters parameters) 
    {
        var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
        _device = _deviceRepository.GetDeviceById(deviceId);

        if (_device is null)
        {
            // An unknown device id reports error code E9000 and ends loading with the empty-list
            // message instead of building cells.
            HandleError(null, "E9000");
            IsEmptyList = true;
            IsBusy = false;
            return;
        }
        
        // Cell building runs inside the base class's ExecuteSafelyAsync wrapper.
        await ExecuteSafelyAsync(CreateItemsAsync);
    }

    private async Task CreateItemsAsync()
    {
        // Without local connectivity, all device queries below are skipped and only an
        // online/offline status row is built.
        _localApiAvailable = _device.LocalConnectivity == Logic.Devices.Enums.LocalConnectivityEnum.Available;

        if (_localApiAvailable)
        {
            var hasLocationAccess = await IsLocationAccessible(_deviceLocationManager);

            // Denied location access also ends in the empty-list state. No cells are built and the
            // Wi-Fi queries are skipped.
            if (!hasLocationAccess)
            {
                IsEmptyList = true;
                IsBusy = false;
                return;
            }

            // A phone joined to the device's own network (matched by warranty number) means the
            // device is in access-point mode. Otherwise it is treated as a client on another
            // network.
            var isOnDeviceNetwork = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
            var isOnDeviceAccessPoint = isOnDeviceNetwork;
            _communicationMode = isOnDeviceAccessPoint ? CommunicationModeEnum.AccessPoint : CommunicationModeEnum.Client;

            var clientModeResponse = await _device.WifiConfigurationManager.GetClientModeStatus();

            ClientModeStatus? clientMode = null;
            if (clientModeResponse.IsSuccess && clientModeResponse.Result != null)
            {
                clientMode = clientModeResponse.Result;
                _deviceHasNetworkAvailable = clientMode.InternetConnection;
                // The null-conditional makes a missing ping result count as no internet, because
                // null == false evaluates to false.
                _deviceHasActiveInternetConnection = clientMode?.PingGoogle?.Error == false;
                _networkName = clientMode.Ssid;
                // Signal text comes only from client mode. The configuration response below does
                // not replace it.
                _networkSignal = GetNetworkSignalText(clientMode.SignalEvaluation);
                _macAddress = clientMode.Mac;
            }

            var wifiConfigResponse = await _device.WifiConfigurationManager.GetWifiConfigurationAsync();

            // Only a configuration with a non-empty network name counts. In that case its name, IP
            // and MAC replace the client-mode values.
            if (wifiConfigResponse.IsSuccess && !wifiConfigResponse.Result.NetworkName.IsNullOrEmpty())
            {
                _wifiConfiguration = wifiConfigResponse.Result;
                _networkName = _wifiConfiguration.NetworkName;
                _ipAddress = _wifiConfiguration.IpAddress;
                _macAddress = _wifiConfiguration.MacAddress;
            }

            // Access-point status is asked for only as a fallback, when there is no usable
            // configuration and the phone is on the device's network.
            if (_wifiConfiguration is null && _communicationMode == CommunicationModeEnum.AccessPoint)
            {
                var apModeResponse = await _device.WifiConfigurationManager.GetAPModeStatus();
                
                if (apModeResponse.IsSuccess && apModeResponse.Result != null)
                {
                    _networkName = apModeResponse.Result.Ssid;
                    _ipAddress = apModeResponse.Result.Ip;
                    _macAddress = apModeResponse.Result.Mac;
                }
            }
        }

        var cells = new List<BaseCell>();

        var wifiConfigurationCells = CreateWifiConfigurationCells();
        
        // Status rows form one group and the reconfigure button forms a second group. Both are
        // built without footer separators.
        cells.AddRange(CreateCellsGroup(wifiConfigurationCells, showFooterSeparator: false));
        cells.AddRange(CreateCellsGroup([
            new GroupedListButtonCell
            {
                Title = TxtReconfigureWifi,
                TitleColor = SenseColors.BlueForeground,
                CommandOnClick = CommandReconfigureWifi,
                ShowRightArrow = false
            }], showFooterSeparator: false));
        // Replaces the whole list at once, so the page shows only the cells from this pass.
        Items.ReplaceWith(cells);
    }

    private List<BaseCell> CreateWifiConfigurationCells()
    {
        // A null IsOnline counts as false, so a device with unknown state shows Offline in red.
        if (!_localApiAvailable)
        {
            return CreateCells(
                _device.Device.IsOnline.GetValueOrDefault() ? TxtOnline : TxtOffline,
                null,
                null,
                null,
                null,
                _device.Device.IsOnline.GetValueOrDefault() ? SenseColors.BlueForeground : SenseColors.ErrorTextRed
            );
        }
        
        // In client mode, a device with a network shows Linked or Linked-no-internet. A device
        // without one shows Failed, with dashes for signal and IP.
        if (_communicationMode == CommunicationModeEnum.Client)
        {
            var statusText = _deviceHasActiveInternetConnection ? TxtLinked : TxtLinkedNoInternet;
            var color = _deviceHasActiveInternetConnection ? SenseColors.BlueForeground : SenseColors.ErrorTextRed;
            if (_deviceHasNetworkAvailable)
            {
                return CreateCells(
                    statusText,
                    _networkName,
                    _networkSignal,
                    _ipAddress,
                    _macAddress,
                    color
                );
            }
            
            return CreateCells(
                TxtFailed,
                _networkName,
                Dash,
                Dash,
                _macAddress,
                SenseColors.ErrorTextRed
            );
        }
        
        // Access-point mode with a stored configuration shows the same linked states as client
        // mode.
        if (_wifiConfiguration != null)
        {
            var statusText = _deviceHasActiveInternetConnection ? TxtLinked : TxtLinkedNoInternet;
            var color = _deviceHasActiveInternetConnection ? SenseColors.BlueForeground : SenseColors.ErrorTextRed;

            return CreateCells(
                statusText,
                _networkName,
                _networkSignal,
                _ipAddress,
                _macAddress,
                color
            );
        }
        
        // Access-point mode without a configuration shows Not linked. IP and MAC are filled only
        // if the access-point status call succeeded; otherwise those rows are left out.
        return CreateCells(
            TxtNotLinked,
            _networkName,
            Dash,
            _ipAddress,
            _macAddress,
            SenseColors.ErrorTextRed
        );
    }

    private async Task OnReconfigureWifiAsync()
    {
        // Nothing is written or navigated unless the user confirms the alert.
        var result = await PageDialogService.DisplayAlertAsync(TxtReconfigureWifi, TxtReconfigureWifiMessage, TxtOk, TxtCancel);
        
        if (result)
        {
            // These flags and identifiers are stored before navigation. The route switch below
            // only starts navigation and passes no parameters.
            _settingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, true);
            _settingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlowFromDashboard, false);
            _settingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
            // The null-forgiving operator relies on the button existing only after
            // CreateItemsAsync ran, which happens only when a device was found.
            _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceId, _device!.Id.ToString());
            _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceSerialNumber, _device.Device.SerialNumber);
            _settingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, _device.Device.DeviceType.ToString());

            // A mode that matches neither case keeps the page open, but the settings above stay
            // written.
            switch (_communicationMode)
            {
                case CommunicationModeEnum.AccessPoint:
                    await NavigationService.NavigateAsync(NavigationUrls.SetupSearchDevice);
                    break;
                case CommunicationModeEnum.Client:
                    await NavigationService.NavigateAsync(NavigationUrls.LinkToHomeWiFiReconfigureSteps);
                    break;
            }
        }
    }

    /// <summary>
    /// The status row is always first. Every other row is added only for a non-empty value, in the
    /// order network, signal, IP, MAC. For example, a null signal hides its row, while Dash shows a
    /// "-" row.
    /// </summary>
    private List<BaseCell> CreateCells(string status, string? networkName, string? networkSignal, string? ipAddress, string? macAddress, Color? statusColor = null)
    {
        var cells = new List<BaseCell>();
        
        var statusCell = new GroupedListButtonCell
        {
            Title = TxtStatus,
            Subtitle = status,
            ShowRightArrow = false
        };
        // With no colour given, the cell keeps its default subtitle colour.
        if (statusColor != null)
        {
            statusCell.SubtitleColor = statusColor;
        }
        cells.Add(statusCell);

        if (!string.IsNullOrEmpty(networkName))
        {
            cells.Add(new GroupedListButtonCell
            {
                Title = TxtNetwork,
                Subtitle = networkName,
                ShowRightArrow = false
            });
        }
        
        if (!string.IsNullOrEmpty(networkSignal))
        {
            cells.Add(new GroupedListButtonCell
            {
                Title = TxtNetworkSignal,
                Subtitle = networkSignal,
                ShowRightArrow = false
            });
        }
        
        if (!string.IsNullOrEmpty(ipAddress))
        {
            cells.Add(new GroupedListButtonCell
            {
                Title = TxtIpAddress,
                Subtitle = ipAddress,
                ShowRightArrow = false
            });
        }
        
        if (!string.IsNullOrEmpty(macAddress))
        {
            cells.Add(new GroupedListButtonCell
            {
                Title = TxtMacAddress,
                Subtitle = macAddress,
                ShowRightArrow = false
            });
        }

        return cells;
    }

    private string GetNetworkSignalText(WifiStrengthEnum? wifiStrength)
    {
        // A null or unlisted strength maps to Dash, so the signal row still appears with "-".
        return wifiStrength switch
        {
            WifiStrengthEnum.Strong => TxtStrong,
            WifiStrengthEnum.Fair => TxtFair,
            WifiStrengthEnum.Weak => TxtWeak,
            _ => Dash
        };
    }
    #endregion
}
