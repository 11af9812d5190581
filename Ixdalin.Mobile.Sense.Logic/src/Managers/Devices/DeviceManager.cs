using System.Diagnostics;
using Microsoft.Maui.Networking;
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices;

/// <summary>
/// Implements the network and myLio manager interfaces by forwarding to the injected instances, and
/// adds the detail merge and local ping logic.
/// </summary>
public class DeviceManager : IDeviceManager, INetworkDeviceManager, IMyLioDeviceManager
{
    #region Constants

    /// <summary>
    /// Each ping waits at most this long; with MaxAmountOfPings = 2 a silent device is given up
    /// after about 1.4 s.
    /// </summary>
    private const int ConnectionCheckTimeoutMs = 700;
    private const int MaxAmountOfPings = 2;

    #endregion
    
    #region Fields

    private readonly INetworkDeviceManager _networkDeviceManager;
    private readonly IMyLioDeviceManager _myLioDeviceManager;
    
    private readonly IDeviceRepository _deviceRepository;
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IDeviceService _deviceService;
    private readonly ILogger _logger;
    private readonly IHttpClientFactory _clientFactory;
    
    /// <summary>
    /// Set once account details have been merged so connection checks skip refetching;
    /// ResetConnectivityForAllDevices, ClearCache, ClearCacheAndReload and every reload of the devices clear it.
    /// </summary>
    private bool _hasAddedNetworkInfoToDevices = false;

    #endregion

    #region Constructors

    public DeviceManager(INetworkDeviceManager networkDeviceManager, 
        IMyLioDeviceManager myLioDeviceManager, 
        IDeviceRepository deviceRepository,
        ILocalConnectionInfoRepository localConnectionInfoRepository, 
        IDeviceService deviceService, 
        ILogger logger, 
        IHttpClientFactory clientFactory,
        IEventAggregator eventAggregator)
    {
        _networkDeviceManager = networkDeviceManager;
        _myLioDeviceManager = myLioDeviceManager;
        _deviceRepository = deviceRepository;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _deviceService = deviceService;
        _logger = logger;
        _clientFactory = clientFactory;
        // A reload the device list makes by itself (DeviceConfigurationChanged, as after a device is
        // removed from the account) replaces the devices with new ones without network info, so the
        // next connection check has to add it again.
        eventAggregator.GetEvent<DevicesReloaded>().Subscribe(() => _hasAddedNetworkInfoToDevices = false);
    }

    #endregion

    #region IDeviceManager Methods

    /// <summary>
    /// Create working devices from devices that were previously discovered on the network.
    /// </summary>
    public void CreateWorkingDevicesFromNetworkDevices()
    {
        _networkDeviceManager.CreateWorkingDevicesFromNetworkDevices();
    }

    /// <summary>
    /// Add device details from device (for example your name, firmware version, warranty number ...)
    /// </summary>
    /// <param name="device"></param>
    /// <param name="deviceDetails"></param>
    public void AddDeviceDetailsToDevice(IDevice device, DeviceDetails deviceDetails)
    {
        device.Device.FirmwareVersion = deviceDetails.FirmwareVersion;
        device.CachedDeviceName = deviceDetails.Name;
        device.Device.WarrantyNumber = deviceDetails.WarrantyNumber;
        device.Device.IsOnline = deviceDetails.Online;

        // Only the first network entry is used; a null or empty list leaves the existing IP, MAC
        // and SSID unchanged.
        var deviceNetworkInfo = deviceDetails.DeviceNetworkInfos?.FirstOrDefault();
        if (deviceNetworkInfo is not null)
        {
            device.Device.IpAddress = deviceNetworkInfo.Ip;
            device.Device.MacAddress = deviceNetworkInfo.Mac;
            device.NetworkSsid = deviceNetworkInfo.Ssid;
            _logger.LogInfo($"DeviceManager: deviceId: {device.Id}, deviceSerial: {device.Device.SerialNumber}, added network info");
        }
        else
        {
            _logger.LogInfo($"DeviceManager: deviceId: {device.Id}, deviceSerial: {device.Device.SerialNumber}, no network info found");
        }
    }

    /// <summary>
    /// Add device details from each device (for example your name, firmware version, warranty number ...)
    /// </summary>
    public async Task AddDeviceDetailsToAllDevicesAsync()
    {
        // Without internet nothing is fetched and the flag stays false, so the next connection
        // check tries again.
        if (!ConnectivityCheck.HasInternetAccess())
        {
            return;
        }
        
        var devices = _deviceRepository.GetAllDevices();
        var deviceDetailsResponse = await _myLioDeviceManager.GetDeviceDetailsOfDevicesLinkedToAccountAsync();
        var deviceDetailsList = deviceDetailsResponse.Result;
        
        
        // A null result means the fetch failed; return without saving or setting the flag. An
        // empty list still saves and sets the flag.
        if(deviceDetailsList == null)
        {
            _logger.LogInfo("DeviceManager: Failed to fetch device details for devices");
            return;
        }

        if (!deviceDetailsList.IsNullOrEmpty())
        {
            foreach (var device in devices)
            {
                // Devices with no matching details keep their current values but are still written
                // back below.
                var deviceDetails = deviceDetailsList?.FirstOrDefault(d => d.DeviceId == device.Id);
                if (deviceDetails != null)
                {
                    AddDeviceDetailsToDevice(device, deviceDetails);
                }
            }
        }
        else
        {
            _logger.LogInfo("DeviceManager: Device details are empty");
        }

        _deviceRepository.UpdateAllDevices(devices);
        _hasAddedNetworkInfoToDevices = true;
    }

    /// <summary>
    /// Find device and add their connectivity state and connection info.
    /// </summary>
    /// <param name="deviceId">The device id to match.</param>
    /// <param name="funcGetPhoneWifiSsidAsync">The function to get the wifi ssid of the phone.</param>
    public async Task CreateConnectionInfoForDeviceAsync(Guid deviceId, Func<Task<string>> funcGetPhoneWifiSsidAsync)
    {
        // The device's SSID and IP come from account details, so they must be merged before
        // comparing networks or pinging.
        if (!_hasAddedNetworkInfoToDevices)
        {
            await AddDeviceDetailsToAllDevicesAsync();
        }
        
        var device = _deviceRepository.GetDeviceById(deviceId);
        var phoneWifiSsid = await funcGetPhoneWifiSsidAsync();
        _logger.LogInfo($"DeviceManager: The Wifi network of the phone is {phoneWifiSsid} and the Wifi network of the device is {device?.NetworkSsid}");
        var correctSSID = true;
        // Assigned only after the IP check below; DoPing reads it, so it must not be called before
        // that.
        IEspService espService;

        async Task<bool> DoPing(IDevice locDevice)
        {
            try
            {
                var pingTimer = new Stopwatch();
                pingTimer.Start();
                var pingDeviceTask = espService.PingDeviceAsync();

                // The ping task is not cancelled on timeout; it keeps running while the next
                // attempt starts.
                if (await Task.WhenAny(pingDeviceTask, Task.Delay(ConnectionCheckTimeoutMs)) == pingDeviceTask &&
                    pingDeviceTask.Result.IsSuccessStatusCode)
                {
                    _logger.LogInfo($"DeviceManager: Pinging successful ({pingTimer.ElapsedMilliseconds}ms). deviceId: {locDevice.Id}, deviceSerial: {locDevice.Device.SerialNumber}");
                    return true;
                }

                _logger.LogInfo($"DeviceManager: Pinging failed with timeout at ({ConnectionCheckTimeoutMs}ms), retrying. deviceId: {locDevice.Id}, deviceSerial: {locDevice.Device.SerialNumber}");
                
                return false;
            }
            catch (Exception ex)
            {
                _logger.LogInfo($"DeviceManager: Pinging failed with exception, retrying. deviceId: {locDevice.Id}, deviceSerial: {locDevice.Device.SerialNumber}");
                _logger.LogError(ex);
                return false;
            }
        }
        
        void PingSucceeded(IDevice locDevice, SecuredLocalConnectionInfo locLocalConnectionInfo, int locPingAmount)
        {
            locDevice.LocalConnectivity = LocalConnectivityEnum.Available;
            // A local reply means at least LocalAPI; ServerAndLocalAPI still depends on the
            // cloud flag, with null taken as false.
            locDevice.Connectivity = locDevice.Device.IsOnline.GetValueOrDefault()  ? DeviceConnectivityEnum.ServerAndLocalAPI : DeviceConnectivityEnum.LocalAPI;
            _localConnectionInfoRepository.SetLocalConnectionInfoForId(locDevice.Device.DeviceId, locLocalConnectionInfo);
            _logger.LogInfo($"DeviceManager: deviceId: {locDevice.Id}, deviceSerial: {locDevice.Device.SerialNumber}, updated connectionState: {locDevice.Connectivity}, pinged {locPingAmount} times");
        }

        void PingFailed(IDevice locDevice, int locPingAmount =0 )
        {
            locDevice.LocalConnectivity = LocalConnectivityEnum.Unavailable;
            locDevice.Connectivity = locDevice.Device.IsOnline.GetValueOrDefault()  ? DeviceConnectivityEnum.Server : DeviceConnectivityEnum.None;
            // Clearing stored connection info keeps a device that did not answer from being
            // reached with an old address.
            _localConnectionInfoRepository.RemoveLocalConnectionInfoForId(locDevice.Device.DeviceId);
            _logger.LogInfo($"DeviceManager: deviceId: {locDevice.Id}, deviceSerial: {locDevice.Device.SerialNumber}, updated connectionState: {locDevice.Connectivity}, pinged {locPingAmount} times");
        }

        if (device == null)
        {
            _logger.LogInfo($"DeviceManager: deviceId: {deviceId} not found, so we won't ping.");
            return;
        }

        // Without Wi-Fi no local ping can work, so the device is marked unavailable at once with
        // zero pings counted.
        var hasWifiConnection = Connectivity.Current.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
        if (!hasWifiConnection)
        {
            PingFailed(device);
            return;
        }

        
        // A missing or different SSID only records the mismatch for logging; the ping still runs.
        if (string.IsNullOrEmpty(device?.NetworkSsid) || !device.NetworkSsid.Equals(phoneWifiSsid))
        {
            _logger.LogInfo($"DeviceManager: The app would normally assume we do not have a local connection, but in this build we will ping regardless.");
            correctSSID = false;
        }
        
        // Device is known to be non-null here; the earlier checks use null-conditionals only for
        // logging and SSID.
        if(device.Device.IpAddress == null)
        {
            _logger.LogInfo("DeviceManager: The IP Address is null, so we won't ping.");
            PingFailed(device);
            return;
        }

        var localConnectionInfo = new SecuredLocalConnectionInfo(device.Device.IpAddress);
        espService = _clientFactory.CreateEspServiceFor(localConnectionInfo);
        
        var canReachDevice = false;
        var pingAmount = 0;
        // Stops at the first success or after MaxAmountOfPings attempts; pingAmount ends as the
        // count actually sent, 1 or 2.
        while(!canReachDevice && pingAmount < MaxAmountOfPings)
        {
            pingAmount++;
            canReachDevice = await DoPing(device);    
        }
        
        if (canReachDevice)
        {
            if (!correctSSID)
            {
                _logger.LogInfo("DeviceManager: [RESOLVED ISSUE] We would normally not ping for the device, but we found it anyway. The Wifi network of the phone is " +
                                 $"{phoneWifiSsid} and the Wifi network of the device is {device?.NetworkSsid}");
            }
            
            PingSucceeded(device, localConnectionInfo, pingAmount);
        }
        else
        {
            PingFailed(device, pingAmount);
        }
    }

    /// <summary>
    /// Reset the CurrentConnectivity & LocalConnectionInfo for all devices.
    /// This should happen when the app comes back from sleep, so we re-ping for the device.
    /// </summary>
    public void ResetConnectivityForAllDevices()
    {
        _hasAddedNetworkInfoToDevices = false;
        
        var devices = _deviceRepository.GetAllDevices();
        // Only local state is reset; Connectivity keeps its value until the next connection check
        // sets it.
        devices.ForEach(x => x.LocalConnectivity = LocalConnectivityEnum.Unknown);
        // Removes by x.Id while the ping code stores by Device.DeviceId; both keys must match the
        // same device for this reset to take effect.
        devices.ForEach(x => _localConnectionInfoRepository.RemoveLocalConnectionInfoForId(x.Id));
    }

    #endregion
    
    #region INetworkDeviceManager Methods

    /// <summary>
    /// Find devices on the network.
    /// </summary>
    public Task<Response<List<Device>>> FindDevicesOnNetworkAsync(CancellationToken cancellationToken)
    {
        return _networkDeviceManager.FindDevicesOnNetworkAsync(cancellationToken);
    }

    /// <summary>
    /// Find devices on the network.
    /// </summary>
    public Task<Response<List<Device>>> FindDevicesOnNetworkByTypeAsync(CancellationToken cancellationToken, DeviceType type)
    {
        return _networkDeviceManager.FindDevicesOnNetworkByTypeAsync(cancellationToken, type);
    }

    /// <summary>
    /// Get Devices by type.
    /// </summary>
    /// <param name="type">The device type</param>
    public List<Sdk.Core.Models.Device> GetCachedDevicesOnNetworkByType(DeviceType type)
    {
        return _networkDeviceManager.GetCachedDevicesOnNetworkByType(type);
    }
    #endregion

    #region IMyLioDeviceManager Methods

    /// <summary>
    /// Load devices from the MyLio account. And add details (for example firmware version, warranty number ...)
    /// </summary>
    public async Task ReloadDevicesLinkedToAccountAndAddNetworkInfoAsync()
    {
        // Devices must be reloaded before details are merged, or newly linked devices would miss
        // them.
        await _myLioDeviceManager.LoadDevicesLinkedToAccountAsync().ConfigureAwait(false);
        await AddDeviceDetailsToAllDevicesAsync();
    }

    /// <summary>
    /// Load devices from the MyLio account.
    /// </summary>
    public Task<Response<List<Device>>> LoadDevicesLinkedToAccountAsync()
    {
        return _myLioDeviceManager.LoadDevicesLinkedToAccountAsync();
    }

    /// <summary>
    /// Clear the cached registered devices.
    /// </summary>
    public void ClearCache()
    {
        _hasAddedNetworkInfoToDevices = false;
        _myLioDeviceManager.ClearCache();
    }

    /// <summary>
    /// Clear the cached registered devices and linked devices and reload.
    /// </summary>
    public Task ClearCacheAndReload()
    {
        _hasAddedNetworkInfoToDevices = false;
        return _myLioDeviceManager.ClearCacheAndReload();
    }

    /// <summary>
    /// Get device details of the devices linked to the account.
    /// </summary>
    public Task<Response<List<DeviceDetails>>> GetDeviceDetailsOfDevicesLinkedToAccountAsync()
    {
        return _myLioDeviceManager.GetDeviceDetailsOfDevicesLinkedToAccountAsync();
    }

    #endregion
}
