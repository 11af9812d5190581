using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

/// <summary>
/// Devices found by the last network scan.
/// </summary>
public interface INetworkDeviceRepository
{
    /// <summary>
    /// Gets a collection of devices
    /// </summary>
    /// <returns></returns>
    List<Device> GetDevices();

    /// <summary>
    /// Get a device with a certain ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Device GetDeviceById(Guid id);

    /// <summary>
    /// Updates the current list of network devices
    /// </summary>
    /// <param name="devices"></param>
    void UpdateDevices(List<Device> devices);
}
