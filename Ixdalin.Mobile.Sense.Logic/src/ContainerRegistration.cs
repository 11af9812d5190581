using Prism.Ioc;
using Ixdalin.Mobile.Core.Logic.Constants;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic
{
    /// <summary>
    /// Container Registration class.
    /// </summary>
    public static class ContainerRegistration
    {
        /// <summary>
        /// Registers the Sense logic: authentication, the device managers and factory, the other
        /// managers and the repositories. Every one is a singleton, so the devices, caches and the
        /// active report are shared by the whole app. It expects the SDK services (IotData,
        /// VentilationControl, device search), the settings and i18n managers, the loggers and the
        /// B2C information and parent window locator to be registered too.
        /// </summary>
        public static void RegisterSenseLogicServices(this IContainerRegistry containerRegistry)
        {
            // Authentication
            containerRegistry.RegisterSingleton<IAuthenticationConstants, AuthConstants>();
            containerRegistry.RegisterSingleton<AuthService, AuthService>();
            containerRegistry.RegisterSingleton<IAuthenticationManager, AuthenticationManager>();

            // Repositories
            containerRegistry.RegisterSingleton<IDeviceRepository, DeviceRepository>();
            containerRegistry.RegisterSingleton<INetworkDeviceRepository, NetworkDeviceRepository>();
            containerRegistry.RegisterSingleton<ILocalConnectionInfoRepository, LocalConnectionInfoRepository>();
            containerRegistry.RegisterSingleton<IReportRepository, ReportRepository>();

            // Devices
            containerRegistry.RegisterSingleton<IDeviceFactory, DeviceFactory>();
            containerRegistry.RegisterSingleton<INetworkDeviceManager, NetworkDeviceManager>();
            containerRegistry.RegisterSingleton<IMyLioDeviceManager, MyLioDeviceManager>();
            containerRegistry.RegisterSingleton<IDeviceManager, DeviceManager>();

            // Managers
            containerRegistry.RegisterSingleton<IUnitsManager, UnitsManager>();
            containerRegistry.RegisterSingleton<IUserManager, UserManager>();
            containerRegistry.RegisterSingleton<IUserRegistrationManager, UserRegistrationManager>();
            containerRegistry.RegisterSingleton<ICodeListManager, CodeListManager>();
            containerRegistry.RegisterSingleton<IFailureManager, FailureManager>();
            containerRegistry.RegisterSingleton<IProductManager, ProductManager>();
            containerRegistry.RegisterSingleton<ISupportManager, SupportManager>();
            containerRegistry.RegisterSingleton<IReportManager, ReportManager>();
            containerRegistry.RegisterSingleton<ISetupSensorInfoManager, SetupSensorInfoManager>();
            containerRegistry.RegisterSingleton<IConnectivityManager, ConnectivityManager>();
            containerRegistry.RegisterSingleton<IConnectionListener, ConnectionListener>();
        }
    }
}
