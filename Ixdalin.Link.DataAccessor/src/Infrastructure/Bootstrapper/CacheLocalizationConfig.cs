/*
 * Holds the prefix DistributedCacheAccessor places before every cache key.
 */
namespace Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper
{
    public static class CacheLocalizationConfig
    {
        public const string SessionStoreKeyName = "LinkSession";
    }
}
