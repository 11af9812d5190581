/*
 * One device's identity, network addresses, firmware, online state and configuration. The
 * configuration is held both as a string and as a DeviceConfigurationDto.
 */
namespace Ixdalin.Link.Utilities.Entities;

public class DeviceDto
{
    /// <summary>
    /// Computed on each read: type "Sense" and serial "123" give "Sense--123".
    /// </summary>
    public string IoTHubDeviceId => this.DeviceType + "--" + this.SerialNumber;

    public string IpAddress { get; set; }

    public string MacAddress { get; set; }

    public string DeviceType { get; set; }

    public string ProductFamily { get; set; }

    public string SerialNumber { get; set; }

    public string WarrantyNumber { get; set; }

    public string FirmwareVersion { get; set; }

    public string Description { get; set; }

    public string ConfigurationStr { get; set; }

    public bool? IsOnline { get; set; }

    public DeviceConfigurationDto Configuration { get; set; }


}
