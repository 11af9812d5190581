/*
 * Flat device configuration with values as strings and bools: name, LED interval and intensity,
 * sensor type and flags, and CO2 thresholds. GetDevicesQueryHandler fills it field by field from
 * DeviceDto configurations.
 */
namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;

public class DeviceConfigurationEntry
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
