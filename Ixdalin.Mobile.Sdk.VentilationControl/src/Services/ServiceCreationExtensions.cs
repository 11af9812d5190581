/*
 * Extension methods on IHttpClientFactory that build each device service from a factory and a
 * SecuredLocalConnectionInfo. Each call returns a new instance, and nothing is cached or shared
 * between the results.
 */
using System.Net.Http;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    public static class ServiceCreationExtensions
    {
        public static ISenseDeviceService CreateSenseServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            return new SenseService(httpClientFactory, securedLocalConnectionInfo);
        }
        
        public static IWavesService CreateWavesServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            return new WavesService(httpClientFactory, securedLocalConnectionInfo);
        }

        public static IHealthboxGoService CreateHealthboxGoServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            return new HealthboxGoService(httpClientFactory, securedLocalConnectionInfo);
        }

        public static IDiscoveryService CreateDiscoveryServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            return new DiscoveryService(httpClientFactory, securedLocalConnectionInfo);
        }

        public static IEspService CreateEspServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            return new EspService(httpClientFactory, securedLocalConnectionInfo);
        }

        public static IInstallerService CreateInstallerServiceFor(this IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            // InstallerService takes the address and key as separate values, with the address
            // first, so the connection info is unpacked here rather than passed whole.
            return new InstallerService(securedLocalConnectionInfo.IpAddress, httpClientFactory, securedLocalConnectionInfo.ApiKey);
        }
    }
}
