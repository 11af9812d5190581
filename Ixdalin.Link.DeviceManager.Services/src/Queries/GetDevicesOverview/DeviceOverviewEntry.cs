/*
 * Represents one row of the devices overview. Properties marked JsonIgnore are left out of
 * Newtonsoft.Json output, so only SerialNumber, WarrantyNumber, Description, IsOnline, IsInMyLio,
 * Network and ConfigurationStr are serialized.
 */
using Newtonsoft.Json;
using Ixdalin.Link.Utilities.Entities;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;

public class DeviceOverviewEntry
{
	/// <summary>
	/// Computed from DeviceType and SerialNumber joined by two hyphens, so serial A1 gives the
	/// SenseDevice constant followed by --A1.
	/// </summary>
	[JsonIgnore]
	public string IoTHubDeviceId { get => DeviceType + "--" + SerialNumber; }

	[JsonIgnore]
	public string IpAddress { get; set; }

	[JsonIgnore]
	public string MacAddress { get; set; }

	[JsonIgnore]
	public string DeviceType { get => DeviceConstants.SenseDevice; }

	[JsonIgnore]
	public string ProductFamily { get; set; }

	public string SerialNumber { get; set; }
	public string? WarrantyNumber { get; set; }

	[JsonIgnore]
	public string FirmwareVersion { get; set; }

	public string? Description { get; set; }
	public bool? IsOnline { get; set; }
	public bool IsInMyLio { get; set; }
	public string? Network { get; set; }

	public string ConfigurationStr { get; set; }

	[JsonIgnore]
	public DeviceConfigurationEntry? Configuration { get; set; }

	[JsonIgnore]
	public Guid? DeviceId { get; set; }
}
