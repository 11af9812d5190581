/*
 * Plain data that ILocalDeviceAccessor returns and IMyLioAccessor.LinkDeviceToMyLio takes,
 * carrying a device's addresses, identifiers, API key and nested configuration.
 */
using Ixdalin.Link.Utilities.Entities;

namespace Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;

public class LinkUserToDeviceDto
{
    public string DeviceName { get; set; }
    public string IpAddress { get; set; }
    public string MacAddress { get; set; }
    public string ProductFamily { get; set; }
    public string SerialNumber { get; set; }
    public string WarrantyNumber  { get; set; }
    public string DeviceApiKey { get; set; }
    public DeviceConfigurationDto Configuration { get; set; }

}
