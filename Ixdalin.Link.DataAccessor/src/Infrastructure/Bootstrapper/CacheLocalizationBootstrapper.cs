/*
 * Registers DistributedCacheAccessor as the ICacheAccessor implementation, built anew on each
 * resolution; its IDistributedCache and IHttpContextAccessor dependencies must also be registered
 * for resolution to succeed.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.DataAccessor.Service;

namespace Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper
{
    public static class CacheLocalizationBootstrapper
    {
        public static void ConfigureLocalKeyValueStore(this IServiceCollection services, IConfiguration config)
        {
            services.AddTransient<ICacheAccessor, DistributedCacheAccessor>();
        }

    }
}
