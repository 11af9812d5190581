using System.Collections.Concurrent;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// Dashboard data for a single device.
/// </summary>
public interface IDashboardManager
{
    Task<Response<DeviceGraphData>> GetDeviceGraphDataAsync();

    /// <summary>
    /// Gets device initialising
    /// if no hardware version, no MAC address or factory restart
    /// </summary>
    /// <returns></returns>
    bool IsDeviceInitialising();

    /// <summary>
    /// Gets example day/week data
    /// </summary>
    /// <param name="option"></param>
    /// <returns></returns>
    Task<Response<DeviceGraphData>> GetDayOrWeekGraphDataAsync(DayWeekOption option);

    /// <summary>
    /// Checks if device is online
    /// </summary>
    /// <returns></returns>
    Task<bool> IsDeviceOnlineAsync();

    Task<Response<List<SensorInfoResponse>>> GetSensorInfoListAsync();

    Task<Response<DeviceDetails>> GetDeviceDetailsAsync();

    Task<Response> UpdateDeviceDetailsAsync(DeviceDetails details);

    /// <summary>
    /// Gets a tip from the server, location is obtained through Google API using the ambient air sensor lat/long.
    /// </summary>
    /// <returns>Tip and a value.</returns>
    Task<Response<DataAiTipsResponse>> GetTipFromServerAsync();

    /// <summary>
    /// Answers the given server tip with the given action and answer.
    /// </summary>
    /// <param name="tipId"></param>
    /// <param name="action"></param>
    /// <param name="answer"></param>
    /// <returns></returns>
    Task<Response<bool>> AnswerTipFromServerAsync(string tipId, ServerTipActionEnum action, string answer);

    /// <summary>
    /// Adds warranty number if it is unknown. Only takes effect if device is not calibrated.
    /// </summary>
    /// <returns></returns>
    Task<Response> AddWarrantyNumberIfUnknownAsync();

    /// <summary>
    /// Checks if the mobile is connected to the device
    /// </summary>
    /// <returns></returns>
    bool HasLocalConnection();

    /// <summary>
    /// Gets the local device name from local api v2
    /// </summary>
    Task<Response<string>> GetLocalDeviceNameAsync();

    /// <summary>
    /// Gets the local device ico name from local api v2
    /// </summary>
    Task<Response<string>> GetLocalDeviceIconAsync();

    /// <summary>
    /// Gets the device icon
    /// </summary>
    /// <returns></returns>
    Task<Response<string>> GetDeviceIconAsync();

    /// <summary>
    /// Gets all sensors with their respective lastest value
    /// </summary>
    /// <returns></returns>
    Task<Response<ConcurrentDictionary<SensorType, TicksResult>>> GetTicksAsync();
}
