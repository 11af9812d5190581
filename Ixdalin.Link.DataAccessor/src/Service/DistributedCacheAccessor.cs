/*
 * Implements ICacheAccessor over IDistributedCache, storing each entry's decoded string value
 * under a prefixed, lowercased key. Get, save and delete each build that key and make one cache
 * call; update deletes and then saves. Save, update and delete turn thrown exceptions into failed
 * Results carrying the message, while get lets cache exceptions propagate.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.AspNetCore.Http;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.DataAccessor.Contracts.Models;
using Ixdalin.Link.DataAccessor.Infrastructure.Bootstrapper;

namespace Ixdalin.Link.DataAccessor.Service
{
    public class DistributedCacheAccessor : ICacheAccessor
    {
        private readonly IDistributedCache _cache;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public DistributedCacheAccessor(IDistributedCache cache, IHttpContextAccessor httpContextAccessor)
        {
            _cache = cache;
            _httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// Example: "User42" becomes "LinkSession_user42", so keys differing only in case share one
        /// entry; a null key throws here.
        /// </summary>
        private string GetObjectLockKey(string key)
        {
            return $"{CacheLocalizationConfig.SessionStoreKeyName}_{key.ToLowerInvariant()}";
        }

        public async Task<Result<DataDto>> GetEntry(string key)
        {
            // Rejecting null or empty keys first avoids the throw in key building.
            if (string.IsNullOrEmpty(key)) return Result.Fail<DataDto>("Invalid arguments passed");

            var cacheKey = GetObjectLockKey(key);
            var data = await _cache.GetStringAsync(cacheKey);
            // A missing or empty stored string counts as not found; the returned DataDto keeps the
            // caller's original key casing.
            return string.IsNullOrEmpty(data)
                ? Result.Fail<DataDto>("Resource Not Found")
                : Result.Ok<DataDto>(new DataDto { Key = key, Value = data });
        }

        public async Task<Result> SaveEntry(DataDto model)
        {
            try
            {
                if (string.IsNullOrEmpty(model.Key)) return Result.Fail("Invalid arguments passed");
                var key = GetObjectLockKey(model.Key);
                // A MaxValue absolute expiration means the entry does not lapse by time.
                await _cache.SetStringAsync(key, model.Value, new DistributedCacheEntryOptions { AbsoluteExpiration = DateTimeOffset.MaxValue });
                return Result.Ok();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        public async Task<Result> UpdateEntry(DataDto model)
        {
            try
            {
                // The delete result is not checked; the outcome of the save step is returned.
                await DeleteEntry(model.Key);
                return await SaveEntry(model);
            }
            catch (Exception ex)
            {
                // Catches the exception from reading model.Key when model is null; Delete and Save
                // already catch their own exceptions.
                return Result.Fail(ex.Message);
            }
        }

        public async Task<Result> DeleteEntry(string key)
        {
            try
            {
                // A null key throws during key building, and the catch below returns it as a
                // failed Result.
                var objectKey = GetObjectLockKey(key);
                await _cache.RemoveAsync(objectKey);
                return Result.Ok();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

    }
}
