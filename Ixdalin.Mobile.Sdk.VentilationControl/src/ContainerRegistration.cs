using System.Net.Http;
using Prism.Ioc;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal;

namespace Ixdalin.Mobile.Sdk.VentilationControl
{
    /// <summary>
    /// Container Registration class.
    /// </summary>
    public static class ContainerRegistration
    {
        /// <summary>
        /// Registers the ventilation control services.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public static void RegisterVentilationControlServices(this IContainerRegistry containerRegistry)
        {
            // Every service is a singleton, so one instance is shared for the container's lifetime
            // and any state it holds is visible to all callers.
            containerRegistry.RegisterSingleton<IConstellationService, ConstellationService>();
            containerRegistry.RegisterSingleton<IDeviceService, DeviceService>();
            containerRegistry.RegisterSingleton<IErrorsService, ErrorsService>();
            containerRegistry.RegisterSingleton<IGlobalService, GlobalService>();
            containerRegistry.RegisterSingleton<IDiscoveryService, DiscoveryService>();
            containerRegistry.RegisterSingleton<ISenseDecisionService, SenseDecisionService>();
            containerRegistry.RegisterSingleton<IWavesDecisionService, WavesDecisionService>();
            containerRegistry.RegisterSingleton<IWifiService, WifiService>();
            // This registration replaces any IHttpClientFactory already in the container, so every
            // service that resolves the factory gets IxdalinHttpClientFactory.
            containerRegistry.RegisterSingleton<IHttpClientFactory, IxdalinHttpClientFactory>();
        }
    }
}
