namespace Ixdalin.Link.NetworkAccessor.Infrastructure.Configuration;

/// <summary>
/// Bound from the "SenseDeviceConfiguration" configuration section.
/// </summary>
public class SenseDeviceConfiguration
{
    /// <summary>
    /// Text every Sense set-up network name contains, e.g. "SENSE" for "SENSE_A1B2C3".
    /// </summary>
    public string DeviceNetworkSignature { get; set; }

    /// <summary>
    /// Endpoints the internet check must reach.
    /// </summary>
    public string DataServiceUrl { get; set; } = "https://data.sensor-cloud.example/";
    public string UpdatePackageUrl { get; set; } = "https://update.sensor-cloud.example/package";
}
