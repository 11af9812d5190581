using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

/// <summary>
/// Working devices held in memory and in cache.
/// </summary>
public interface IDeviceRepository
{
    /// <summary>
    /// Gets a Device by Id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IDevice? GetDeviceById(Guid id);

    /// <summary>
    /// Gets a Device by serial number
    /// </summary>
    /// <param name="serialNumber"></param>
    /// <returns></returns>
    IDevice? GetDeviceBySerialNumber(string serialNumber);

    /// <summary>
    /// Gets all devices.
    /// </summary>
    /// <returns></returns>
    List<IDevice> GetAllDevices();

    /// <summary>
    /// Gets devices by origin
    /// </summary>
    /// <returns></returns>
    List<IDevice> GetDevices(DeviceOriginEnum origin);

    /// <summary>
    /// Updates all devices (overrides complete list)
    /// </summary>
    /// <param name="devices"></param>
    void UpdateAllDevices(List<IDevice> devices);

    /// <summary>
    /// Add or update all devices from the given origin
    /// </summary>
    /// <param name="devices"></param>
    void UpdateDevices(List<IDevice> devices, DeviceOriginEnum origin);

    /// <summary>
    /// Removes a device by id
    /// </summary>
    /// <param name="id"></param>
    void RemoveDeviceById(Guid id);

    /// <summary>
    /// Clears all devices from memory and cache
    /// </summary>
    void ClearDevices();
}
