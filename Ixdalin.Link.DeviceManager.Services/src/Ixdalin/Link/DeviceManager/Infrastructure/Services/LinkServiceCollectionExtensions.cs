using Microsoft.Extensions.DependencyInjection;
using Ixdalin.Link.DeviceManager.Infrastructure.MappingProfiles;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.NetworkAccessor.Infrastructure.Configuration;
using Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.WlanClient;
using WlanApi;

namespace Ixdalin.Link.DeviceManager.Infrastructure.Services;

public static class LinkServiceCollectionExtensions
{
    /// <summary>
    /// Registers what the handlers use next to the device accessors (SetUpDeviceManagerServices) and the
    /// cache accessor (ConfigureLocalKeyValueStore): the network accessor on the PC's Wi-Fi interface,
    /// the "SenseDeviceConfiguration" settings, the HTTP client factory and the DeviceMapping profile.
    /// </summary>
    /// <param name="linkServices">The caller passes the same collection as <paramref name="services"/>.</param>
    public static IServiceCollection AddLink(this IServiceCollection services, IServiceCollection linkServices)
    {
        services.AddAutoMapper(typeof(DeviceMapping));
        services.AddHttpClient();
        services.AddOptions<SenseDeviceConfiguration>().BindConfiguration(nameof(SenseDeviceConfiguration));
        services.AddSingleton(_ => WifiAdapter.Open());
        services.AddSingleton<WlanInterface>();
        services.AddTransient<INetworkAccessor, NetworkAccessor.Service.NetworkAccessor>();

        return services;
    }
}
