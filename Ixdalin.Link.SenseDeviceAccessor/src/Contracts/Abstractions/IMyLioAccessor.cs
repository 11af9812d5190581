using Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;

/// <summary>
/// Cloud-side account operations: lists a user's devices, looks them up, and links or unlinks them.
/// </summary>
public interface IMyLioAccessor
{
    /// <summary>
    /// Fetch a list of all the devices that the user is associated with
    /// </summary>
    /// <returns>A list of user devices from my otg</returns>
    Task<Result<List<DeviceDetails>>> GetUserAssociatedDevices();

    /// <summary>
    /// Get device information from otg based on a given warranty number
    /// </summary>
    /// <param name="warrantyNumber">warranty number from the device you want to request</param>
    /// <returns>Device information from otg</returns>
    Task<Result<DeviceDetails>> GetDeviceDetailsByWarrantyAsync(string warrantyNumber);

    /// <summary>
    /// Link a user to a Sense device
    /// </summary>
    /// <param name="device">device information</param>
    /// <returns>device id</returns>
    Task<Result<Guid>> LinkDeviceToMyLio(LinkUserToDeviceDto device);

    /// <summary>
    /// UnLink a user from a Sense device
    /// </summary>
    /// <returns></returns>
    Task<Result> UnLinkDeviceFromMyLio(string serialNumber);
    
    /// <summary>
    /// Full information about the device that is connected to user's network
    /// This information is fetched from otg based on serial number
    /// </summary>
    /// <returns></returns>
    Task<Result<List<DeviceDto>>> GetSenseDevicesOnNetworkFromMyLio(List<DeviceDetails> devices, string ssid);
    
}
