using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Repositories;

/// <summary>
/// The devices the last network search found, in memory.
/// </summary>
internal class NetworkDeviceRepository : INetworkDeviceRepository
{
    private List<Device> _devices = new();

    public List<Device> GetDevices()
    {
        return _devices.ToList();
    }

    /// <summary>
    /// Returns null when the last search did not find the device.
    /// </summary>
    public Device GetDeviceById(Guid id)
    {
        return _devices.FirstOrDefault(d => d.DeviceId == id);
    }

    public void UpdateDevices(List<Device> devices)
    {
        _devices = devices.ToList();
    }
}
