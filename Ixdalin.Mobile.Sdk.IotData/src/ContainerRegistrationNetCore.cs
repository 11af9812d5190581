/*
 * Registers the IoT data SDK services with Microsoft.Extensions.DependencyInjection, each as a
 * singleton, so every consumer that resolves an interface shares one instance for the container's
 * lifetime. This matters for the SignalR pair at the end: the one SignalrAuth whose token callback
 * the app sets is the same instance that Signalr picks out of the enumerable of authentication
 * clients.
 */
using Microsoft.Extensions.DependencyInjection;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;

namespace Ixdalin.Mobile.Sdk.IotData
{
    public static class ContainerRegistrationNetCore
    {
        public static void RegisterIoTDataServices(this IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<ICountryService, CountryService>();
            serviceCollection.AddSingleton<IResidenceService, ResidenceService>();
            serviceCollection.AddSingleton<IDeviceService, DeviceService>();
            serviceCollection.AddSingleton<IDeviceErrorService, DeviceErrorService>();
            serviceCollection.AddSingleton<IComponentService, ComponentService>();
            serviceCollection.AddSingleton<IRoomService, RoomService>();
            serviceCollection.AddSingleton<IDataService, DataService>();
            serviceCollection.AddSingleton<ICompanyService, CompanyService>();
            serviceCollection.AddSingleton<IUserService, UserService>();
            serviceCollection.AddSingleton<IUserRegistrationService, UserRegistrationService>();
            serviceCollection.AddSingleton<IAiTipsService, AiTipsService>();
            serviceCollection.AddSingleton<IDeviceSyncService, DeviceSyncService>();
            serviceCollection.AddSingleton<IAutomatedCloudControlService, AutomatedCloudControlService>();
            serviceCollection.AddSingleton<IComponentStatusService, ComponentStatusService>();
            serviceCollection.AddSingleton<IScreenService, ScreenService>();
            serviceCollection.AddSingleton<IRoofService, RoofService>();
            serviceCollection.AddSingleton<ILightService, LightService>();
            serviceCollection.AddSingleton<IHeaterService, HeaterService>();

            // Signalr is built with every registered IAuthenticationManagerClient and keeps the
            // first that is a SignalrAuth, so SignalrAuth has to be registered under that
            // interface to reach the hub connection.
            serviceCollection.AddSingleton<ISignalr, Signalr>();
            serviceCollection.AddSingleton<IAuthenticationManagerClient, SignalrAuth>();
        }
    }
}
