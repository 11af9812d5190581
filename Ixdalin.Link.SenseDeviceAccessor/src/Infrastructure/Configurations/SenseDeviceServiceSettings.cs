/*
 * Bound from the "SenseDeviceServiceSettings" configuration section by property name; the four
 * ApiConfiguration values feed the REST configurations built at startup.
 */
namespace Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Configurations;

public class SenseDeviceServiceSettings
{
    public string DeviceIpAddress { get; set; }
    public string DeviceApiKeyName { get; set; }
    public string ApiConfigurationUrl { get; set; }
    public string ApiConfigurationVersion { get; set; }
    public string ApiConfigurationLanguage { get; set; }
    public string ApiConfigurationKey { get; set; }
}
