/*
 * Registers the device manager's services on a dependency-injection container, first MediatR
 * handlers found by assembly scan and then the link services, and returns the same collection so
 * calls can be chained.
 */
using MediatR.Registration;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.DeviceManager.Infrastructure.Services;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Mobile.Sdk.VentilationControl;

namespace Ixdalin.Link.DeviceManager.Infrastructure.Bootstrapper;

public static class ManagerBootstrapper
{
    public static IServiceCollection AddManagerServices(this IServiceCollection services)
    {
        // Only handlers, requests and notifications in the assembly that holds GetDevicesQuery are
        // picked up.
        services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(GetDevicesQuery).Assembly));

        services.AddLink(services);

        return services;
    }
}
