// Stand-in for what the phone's platform gives MAUI Essentials: Preferences and the app's files (kept on disk), app and device info, connectivity, and the browser, launcher and mail apps (which print what they are asked to open).
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace SenseHost;

/// <summary>
/// Installs the host's platform into MAUI. Essentials has no public setters, so its internal ones are
/// called by reflection. The app's sandbox is the data directory: Preferences and the app data and cache
/// directories (and, with UseSandboxHome, the home directory).
/// </summary>
public sealed class HostPlatform
{
    private HostPlatform(string dataDirectory, TextWriter output)
    {
        DataDirectory = dataDirectory;
        Output = output;
    }

    public string DataDirectory { get; }

    /// <summary>Where the browser, launcher and mail app print what they open.</summary>
    public TextWriter Output { get; }

    public HostConnectivity Connectivity { get; } = new();

    public HostWifi Wifi { get; } = new();

    /// <summary>The phone the host stands in for: an Android phone of this Android version.</summary>
    public static Version AndroidVersion { get; set; } = new(14, 0);

    /// <summary>The app's own paths (Environment.SpecialFolder: documents, local app data) lead into the sandbox, as on the phone.</summary>
    public static void UseSandboxHome(string dataDirectory)
    {
        var home = Path.Combine(Path.GetFullPath(dataDirectory), "home");
        // As on the phone, the app's local data folder exists (else GetFolderPath gives an empty path).
        Directory.CreateDirectory(Path.Combine(home, ".local", "share"));
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", null);
    }

    public static HostPlatform Install(string dataDirectory, Assembly appAssembly, UiThread uiThread, TextWriter output)
    {
        var platform = new HostPlatform(Path.GetFullPath(dataDirectory), output);
        var files = new SandboxFileSystem(platform.DataDirectory);

        SetInternal(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(platform.DataDirectory, "preferences.json")));
        SetInternal(typeof(FileSystem), "SetCurrent", files);
        SetInternal(typeof(AppInfo), "SetCurrent", new HostAppInfo(appAssembly, output));
        SetInternal(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        SetInternal(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", platform.Connectivity);
        var apps = new PrintingApps(output);
        SetInternal(typeof(Browser), "SetDefault", apps);
        SetInternal(typeof(Launcher), "SetDefault", apps);
        SetInternal(typeof(Email), "SetDefault", apps);

        DispatcherProvider.SetCurrent(uiThread);
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new Func<bool>(() => uiThread.IsUiThread), new Action<Action>(action => uiThread.Dispatch(action))]);
        return platform;
    }

    private static void SetInternal(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [implementation]);

    /// <summary>Preferences in one JSON file, written on every change, so the next start sees them.</summary>
    private sealed class FilePreferences : IPreferences
    {
        private readonly string _path;
        private readonly JsonObject _shared;

        public FilePreferences(string path)
        {
            _path = path;
            _shared = File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path))! : new JsonObject();
        }

        public bool ContainsKey(string key, string? sharedName = null)
        {
            lock (_shared)
            {
                return Values(sharedName).ContainsKey(key);
            }
        }

        public void Remove(string key, string? sharedName = null)
        {
            lock (_shared)
            {
                Values(sharedName).Remove(key);
                Save();
            }
        }

        public void Clear(string? sharedName = null)
        {
            lock (_shared)
            {
                Values(sharedName).Clear();
                Save();
            }
        }

        // As on the phone, setting null removes the key.
        public void Set<T>(string key, T value, string? sharedName = null)
        {
            lock (_shared)
            {
                if (value is null)
                {
                    Values(sharedName).Remove(key);
                }
                else
                {
                    Values(sharedName)[key] = JsonSerializer.SerializeToNode(value);
                }

                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null)
        {
            lock (_shared)
            {
                if (!Values(sharedName).TryGetPropertyValue(key, out var node) || node is null)
                {
                    return defaultValue;
                }

                try
                {
                    return node.Deserialize<T>() ?? defaultValue;
                }
                catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException)
                {
                    // Stored as another type: the platform gives the default then.
                    return defaultValue;
                }
            }
        }

        private JsonObject Values(string? sharedName)
        {
            var name = sharedName ?? string.Empty;
            if (_shared[name] is not JsonObject values)
            {
                values = new JsonObject();
                _shared[name] = values;
            }

            return values;
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
            File.WriteAllText(_path, _shared.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    /// <summary>The app's data and cache directories in the sandbox; the app package is the app's build output.</summary>
    private sealed class SandboxFileSystem : IFileSystem
    {
        public SandboxFileSystem(string dataDirectory)
        {
            AppDataDirectory = Path.Combine(dataDirectory, "files");
            CacheDirectory = Path.Combine(dataDirectory, "cache");
            Directory.CreateDirectory(AppDataDirectory);
            Directory.CreateDirectory(CacheDirectory);
        }

        public string AppDataDirectory { get; }

        public string CacheDirectory { get; }

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>The app's name and version, read from its assembly.</summary>
    private sealed class HostAppInfo(Assembly appAssembly, TextWriter output) : IAppInfo
    {
        private readonly AssemblyName _name = appAssembly.GetName();

        public string PackageName => _name.Name!;

        public string Name => appAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? _name.Name!;

        public string VersionString => Version.ToString(3);

        public Version Version => _name.Version ?? new Version(1, 0);

        public string BuildString => Version.Revision >= 0 ? Version.Revision.ToString() : Version.Build.ToString();

        public AppTheme RequestedTheme => AppTheme.Light;

        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

        public void ShowSettingsUI()
        {
            lock (output)
            {
                output.WriteLine($"[settings] opens the system settings of {PackageName}");
            }
        }
    }

    /// <summary>An Android phone (of <see cref="AndroidVersion"/>) named after this machine.</summary>
    private sealed class HostDeviceInfo : IDeviceInfo
    {
        public string Model => "SenseHost";

        public string Manufacturer => "SenseHost";

        public string Name => Environment.MachineName;

        public string VersionString => AndroidVersion.ToString();

        public Version Version => AndroidVersion;

        public DevicePlatform Platform => DevicePlatform.Android;

        public DeviceIdiom Idiom => DeviceIdiom.Phone;

        public Microsoft.Maui.Devices.DeviceType DeviceType => Microsoft.Maui.Devices.DeviceType.Virtual;
    }

    /// <summary>The browser, the launcher and the mail app: each prints what it is asked to open.</summary>
    private sealed class PrintingApps(TextWriter output) : IBrowser, ILauncher, IEmail
    {
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Print("browser", uri.ToString());

        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri) => Print("launcher", uri.ToString());

        public Task<bool> OpenAsync(OpenFileRequest request) => Print("launcher", request.File?.FullPath ?? string.Empty);

        public Task<bool> TryOpenAsync(Uri uri) => Print("launcher", uri.ToString());

        public bool IsComposeSupported => true;

        public Task ComposeAsync(EmailMessage? message) => Print("mail",
            $"to {string.Join(", ", message?.To ?? [])}: {message?.Subject}"
            + (message?.Attachments is { Count: > 0 } attachments ? $" ({attachments.Count} attachments)" : string.Empty));

        private Task<bool> Print(string app, string what)
        {
            lock (output)
            {
                output.WriteLine($"[{app}] opens {what}");
            }

            return Task.FromResult(true);
        }
    }
}

/// <summary>
/// The phone's network state: Wi-Fi with internet unless switched off with the host's "network" command;
/// a change is announced as on the phone.
/// </summary>
public sealed class HostConnectivity : IConnectivity
{
    public NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

    public IEnumerable<ConnectionProfile> ConnectionProfiles =>
        NetworkAccess == NetworkAccess.None ? [] : [ConnectionProfile.WiFi];

    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;

    public void Set(bool online)
    {
        NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}

/// <summary>The phone's Wi-Fi connection: the network it has joined (changed with the host's "wifi" command).</summary>
public sealed class HostWifi
{
    public string CurrentSsid { get; set; } = string.Empty;

    /// <summary>The hotspot address the host is given (--device): the device at the access-point address unless another device's hotspot is joined.</summary>
    public string? DeviceAddress { get; set; }

    /// <summary>
    /// Joins a network. A device's hotspot (its name holds the device's warranty number, as the app checks) puts that
    /// device at the access-point address: the devices are the ones that answer the LAN search the host is given (--discovery).
    /// </summary>
    public async Task JoinAsync(string ssid)
    {
        CurrentSsid = ssid;
        var devices = await Prism.Ioc.ContainerLocator.Container.Resolve<Ixdalin.Utility.DeviceSearch.Services.IDeviceSearchService>().SearchAsync(
            [Ixdalin.Utility.DeviceSearch.DeviceTypes.Sense, Ixdalin.Utility.DeviceSearch.DeviceTypes.Waves, Ixdalin.Utility.DeviceSearch.DeviceTypes.HealthboxGo], CancellationToken.None);
        var hotspot = devices.FirstOrDefault(d => !string.IsNullOrEmpty(d.WarrantyNumber) && ssid.Contains(d.WarrantyNumber));
        Ixdalin.Mobile.Sense.Logic.Constants.AuthConstants.APNetworkIP = hotspot?.IpAddress ?? DeviceAddress ?? Ixdalin.Mobile.Sense.Logic.Constants.AuthConstants.APNetworkIP;
    }
}
