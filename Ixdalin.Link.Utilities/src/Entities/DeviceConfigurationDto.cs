/*
 * Device settings: name, LED interval and intensity, sensor type, CO2 threshold start and end as
 * strings, and boolean flags for temperature, H2o, VOC, CO2, lux and noise.
 */
namespace Ixdalin.Link.Utilities.Entities;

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
