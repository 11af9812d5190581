/*
 * Plain data describing a device's configuration: a name, LED settings, a sensor type, an on/off
 * flag for each measured quantity and CO2 threshold bounds, all strings apart from the flags.
 */
namespace Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;

public class DeviceConfigurationDto
{
    public string Name { get; set; }
    public string LedIntervalType { get; set; }
    public string LedIntervalEvery { get; set; }
    public string SensorType { get; set; }
    public bool Temperature { get; set; }
    public bool H2o { get; set; }
    public bool Voc { get; set; }
    public bool Co2 { get; set; }
    public bool Lux { get; set; }
    public bool Noise { get; set; }
    public string CO2ThresholdsStart { get; set; }
    public string CO2ThresholdsEnd { get; set; }
    public string LedIntensity { get; set; }
}
