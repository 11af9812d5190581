using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Storage;

// The app's container, settings and caches are process-wide, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixdalin.Mobile.Tests.Platform;

/// <summary>
/// Supplies what the phone's platform supplies to MAUI Essentials: Preferences and the app's file
/// system. On plain net10.0 both throw until set, and MAUI sets them only through the internal
/// Preferences.SetDefault and FileSystem.SetCurrent, so they are called by reflection.
/// </summary>
internal static class TestPlatform
{
    public static string AppDataDirectory { get; } =
        Path.Combine(Path.GetTempPath(), "ixdalin-mobile-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void Install()
    {
        Directory.CreateDirectory(AppDataDirectory);
        SetInternal(typeof(Preferences), "SetDefault", new InMemoryPreferences());
        SetInternal(typeof(FileSystem), "SetCurrent", new DirectoryFileSystem(AppDataDirectory));
    }

    private static void SetInternal(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [implementation]);

    private sealed class InMemoryPreferences : IPreferences
    {
        private readonly ConcurrentDictionary<(string?, string), object> _values = new();

        public bool ContainsKey(string key, string? sharedName = null) => _values.ContainsKey((sharedName, key));

        public void Remove(string key, string? sharedName = null) => _values.TryRemove((sharedName, key), out _);

        public void Clear(string? sharedName = null)
        {
            foreach (var key in _values.Keys.Where(k => k.Item1 == sharedName)) _values.TryRemove(key, out _);
        }

        // As on the phone, setting null removes the key.
        public void Set<T>(string key, T value, string? sharedName = null)
        {
            if (value is null) Remove(key, sharedName);
            else _values[(sharedName, key)] = value;
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            _values.TryGetValue((sharedName, key), out var value) && value is T typed ? typed : defaultValue;
    }

    private sealed class DirectoryFileSystem(string appDataDirectory) : IFileSystem
    {
        public string AppDataDirectory => appDataDirectory;
        public string CacheDirectory => Path.Combine(appDataDirectory, "cache");

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }
}
