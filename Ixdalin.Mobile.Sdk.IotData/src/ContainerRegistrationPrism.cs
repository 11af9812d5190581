/*
 * Registers the same interfaces and implementations as the
 * Microsoft.Extensions.DependencyInjection method, but as singletons through Prism's
 * IContainerRegistry. A service added to one method and not the other is available only in that
 * container, so the two lists must be kept in step.
 */
using Prism.Ioc;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;

namespace Ixdalin.Mobile.Sdk.IotData
{
    public static class ContainerRegistrationPrism
    {
        public static void RegisterIoTDataServices(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ICountryService, CountryService>();
            containerRegistry.RegisterSingleton<IResidenceService, ResidenceService>();
            containerRegistry.RegisterSingleton<IDeviceService, DeviceService>();
            containerRegistry.RegisterSingleton<IDeviceErrorService, DeviceErrorService>();
            containerRegistry.RegisterSingleton<IComponentService, ComponentService>();
            containerRegistry.RegisterSingleton<IRoomService, RoomService>();
            containerRegistry.RegisterSingleton<IDataService, DataService>();
            containerRegistry.RegisterSingleton<ICompanyService, CompanyService>();
            containerRegistry.RegisterSingleton<IUserService, UserService>();
            containerRegistry.RegisterSingleton<IUserRegistrationService, UserRegistrationService>();
            containerRegistry.RegisterSingleton<IAiTipsService, AiTipsService>();
            containerRegistry.RegisterSingleton<IDeviceSyncService, DeviceSyncService>();
            containerRegistry.RegisterSingleton<IAutomatedCloudControlService, AutomatedCloudControlService>();
            containerRegistry.RegisterSingleton<IComponentStatusService, ComponentStatusService>();
            containerRegistry.RegisterSingleton<IScreenService, ScreenService>();
            containerRegistry.RegisterSingleton<IRoofService, RoofService>();
            containerRegistry.RegisterSingleton<ILightService, LightService>();
            containerRegistry.RegisterSingleton<IHeaterService, HeaterService>();

            // One shared Signalr holds the hub connection and the subscription table for the whole
            // app. Its constructor takes an enumerable of IAuthenticationManagerClient and keeps
            // the first SignalrAuth, so SignalrAuth must be registered under that interface for
            // its token callback to reach the connection.
            containerRegistry.RegisterSingleton<ISignalr, Signalr>();
            containerRegistry.RegisterSingleton<IAuthenticationManagerClient, SignalrAuth>();
        }
    }
}
