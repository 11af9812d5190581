using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Repositories;

/// <summary>
/// Working devices, kept in memory for the app's lifetime; the device records they are built from
/// are cached by the device managers.
/// </summary>
internal class DeviceRepository : IDeviceRepository
{
    private readonly object _lock = new();
    private List<IDevice> _devices = new();

    public IDevice? GetDeviceById(Guid id)
    {
        lock (_lock)
        {
            return _devices.FirstOrDefault(d => d.Id == id);
        }
    }

    public IDevice? GetDeviceBySerialNumber(string serialNumber)
    {
        lock (_lock)
        {
            return _devices.FirstOrDefault(d => d.Device.SerialNumber == serialNumber);
        }
    }

    public List<IDevice> GetAllDevices()
    {
        lock (_lock)
        {
            return _devices.ToList();
        }
    }

    public List<IDevice> GetDevices(DeviceOriginEnum origin)
    {
        lock (_lock)
        {
            return _devices.Where(d => d.Origin == origin).ToList();
        }
    }

    public void UpdateAllDevices(List<IDevice> devices)
    {
        lock (_lock)
        {
            _devices = devices.ToList();
        }
    }

    /// <summary>
    /// The given list replaces every device of that origin; a device with the same id from another
    /// origin is replaced too.
    /// </summary>
    public void UpdateDevices(List<IDevice> devices, DeviceOriginEnum origin)
    {
        lock (_lock)
        {
            _devices.RemoveAll(d => d.Origin == origin || devices.Any(n => n.Id == d.Id));
            _devices.AddRange(devices);
        }
    }

    public void RemoveDeviceById(Guid id)
    {
        lock (_lock)
        {
            _devices.RemoveAll(d => d.Id == id);
        }
    }

    public void ClearDevices()
    {
        lock (_lock)
        {
            _devices.Clear();
        }
    }
}
