using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore
{
    /// <summary>
    /// Key-value cache kept as files under the app's data directory, in a folder named after
    /// ApplicationId. Each entry holds its data as JSON and the moment it expires. The store is
    /// created on first use of Current, so ApplicationId must be set before that.
    /// </summary>
    public class LazyBarrel
    {
        private static readonly Lazy<LazyBarrel> _instance =
            new Lazy<LazyBarrel>(() => new LazyBarrel(Path.Combine(FileSystem.AppDataDirectory, ApplicationId)));

        private readonly string _cacheDirectory;
        private readonly object _lock = new object();

        public static string    ApplicationId { get; set; }
        public static LazyBarrel Current      => _instance.Value;

        private LazyBarrel(string cacheDirectory)
        {
            _cacheDirectory = cacheDirectory;
            Directory.CreateDirectory(_cacheDirectory);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry
            {
                ExpiresUtc = DateTime.UtcNow.Add(expireIn),
                Data       = JsonConvert.SerializeObject(data)
            };

            lock (_lock)
            {
                File.WriteAllText(GetPath(key), JsonConvert.SerializeObject(entry));
            }
        }

        /// <summary>
        /// Returns the stored data whether or not it has expired, or default when the key is
        /// unknown.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry is null ? default : JsonConvert.DeserializeObject<T>(entry.Data);
        }

        public bool Exists(string key)
        {
            lock (_lock)
            {
                return File.Exists(GetPath(key));
            }
        }

        /// <summary>
        /// An unknown key counts as expired.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry is null || entry.ExpiresUtc < DateTime.UtcNow;
        }

        public void Empty(params string[] keys)
        {
            lock (_lock)
            {
                foreach (var key in keys)
                {
                    File.Delete(GetPath(key));
                }
            }
        }

        private Entry Read(string key)
        {
            lock (_lock)
            {
                var path = GetPath(key);
                return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
            }
        }

        /// <summary>
        /// Keys may hold any character, so the file is named after the key's SHA-256 hash.
        /// </summary>
        private string GetPath(string key)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return Path.Combine(_cacheDirectory, Convert.ToHexString(hash));
        }

        private class Entry
        {
            public DateTime ExpiresUtc { get; set; }
            public string   Data       { get; set; }
        }
    }
}
