// Stand-in for the PC's Wi-Fi adapter behind Windows' native WLAN service (wlanapi.dll): the networks in range and the
// connection at start come from a settings file; profiles are kept here and connecting raises the service's notifications.
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Xml.Linq;

namespace WlanApi;

/// <summary>A network in range, as listed in the settings file; Authentication, Key and Username are optional.</summary>
public record VisibleNetwork(string Ssid, string? Authentication, string? Key, string? Username);

/// <summary>A connection notification: Code 10 = connection complete, 11 = connection attempt failed; Reason 0 = success.</summary>
public record WifiNotification(int Code, int Reason, string ProfileName);

public class WifiAdapter
{
    /// <summary>Environment variable naming the settings file; without it, wifi-settings.json beside this assembly is read.</summary>
    public const string SettingsVariable = "LINK_WIFI_SETTINGS";

    public const int ConnectionComplete = 10, ConnectionAttemptFail = 11;
    public const int Success = 0, ProfileMissing = 1, NotVisible = 2, SecurityMismatch = 3;

    private record Settings(string? AdapterName, string? AdapterDescription, string? Connected, List<VisibleNetwork>? Networks);

    private readonly string _settingsPath;
    private readonly object _lock = new();
    // Profile XML by profile name; a profile the PC already had at start has no XML.
    private readonly Dictionary<string, string?> _profiles = new();
    private readonly Dictionary<string, string> _eapUserData = new();
    private List<VisibleNetwork> _visibleNetworks = new();

    public NetworkInterface NetworkInterface { get; }
    public string? ConnectedProfile { get; private set; }
    public event Action<WifiNotification>? Notification;

    private WifiAdapter(string settingsPath)
    {
        _settingsPath = settingsPath;
        var settings = ReadSettings();
        NetworkInterface = new WifiNetworkInterface(settings.AdapterName ?? "Wi-Fi", settings.AdapterDescription ?? "Wireless network adapter");
        _visibleNetworks = settings.Networks ?? new();
        if (!string.IsNullOrEmpty(settings.Connected))
        {
            _profiles[settings.Connected] = null;
            ConnectedProfile = settings.Connected;
        }
    }

    public static WifiAdapter Open() =>
        Open(Environment.GetEnvironmentVariable(SettingsVariable) ?? Path.Combine(AppContext.BaseDirectory, "wifi-settings.json"));

    public static WifiAdapter Open(string settingsPath) => new(settingsPath);

    /// <summary>Looks again at the networks in range: the settings file is read anew.</summary>
    public void Scan()
    {
        var networks = ReadSettings().Networks ?? new();
        lock (_lock) _visibleNetworks = networks;
    }

    public IReadOnlyList<string> VisibleNetworks
    {
        get { lock (_lock) return _visibleNetworks.Select(x => x.Ssid).ToList(); }
    }

    public IReadOnlyList<string> ProfileNames
    {
        get { lock (_lock) return _profiles.Keys.ToList(); }
    }

    public string? GetProfileXml(string profileName)
    {
        lock (_lock) return _profiles.GetValueOrDefault(profileName);
    }

    /// <summary>Stores a WLAN profile under the name it carries; an existing one is replaced only when overwrite is set.</summary>
    public void SetProfile(string profileXml, bool overwrite)
    {
        var name = Element(XDocument.Parse(profileXml), "name")
                   ?? throw new ArgumentException("The profile has no name.", nameof(profileXml));
        lock (_lock)
        {
            if (_profiles.ContainsKey(name) && !overwrite)
            {
                throw new InvalidOperationException($"Profile '{name}' already exists.");
            }
            _profiles[name] = profileXml;
        }
    }

    public void SetEapUserData(string profileName, string userDataXml)
    {
        XDocument.Parse(userDataXml);
        lock (_lock)
        {
            if (!_profiles.ContainsKey(profileName))
            {
                throw new InvalidOperationException($"Profile '{profileName}' not found.");
            }
            _eapUserData[profileName] = userDataXml;
        }
    }

    /// <summary>
    /// Connects with a stored profile. The call returns at once; the outcome arrives as a notification, after the
    /// current connection has been dropped or replaced.
    /// </summary>
    public void Connect(string profileName)
    {
        int reason;
        lock (_lock)
        {
            reason = Attempt(profileName);
            ConnectedProfile = reason == Success ? profileName : null;
        }

        var notification = new WifiNotification(reason == Success ? ConnectionComplete : ConnectionAttemptFail, reason, profileName);
        Task.Run(() => Notification?.Invoke(notification));
    }

    private int Attempt(string profileName)
    {
        if (!_profiles.TryGetValue(profileName, out var profileXml))
        {
            return ProfileMissing;
        }

        var profile = profileXml is null ? null : XDocument.Parse(profileXml);
        var ssid = profile is null ? profileName : Element(profile, "name", "SSID") ?? profileName;
        var network = _visibleNetworks.FirstOrDefault(x => x.Ssid == ssid);
        if (network is null)
        {
            return NotVisible;
        }

        // A profile the PC had before start was made for this network; a new one must match the network's security.
        if (profile is null)
        {
            return Success;
        }

        var userData = _eapUserData.TryGetValue(profileName, out var eap) ? XDocument.Parse(eap) : null;
        var authentication = Element(profile, "authentication");
        var key = Element(profile, "keyMaterial") ?? (userData is null ? null : Element(userData, "Password"));
        var username = userData is null ? null : Element(userData, "Username");

        var matches = (network.Authentication is null || string.Equals(network.Authentication, authentication, StringComparison.OrdinalIgnoreCase))
                      && (network.Key is null || network.Key == key)
                      && (network.Username is null || network.Username == username);
        return matches ? Success : SecurityMismatch;
    }

    /// <summary>Value of the first element with this local name (inside a parent of the given local name, if named).</summary>
    private static string? Element(XDocument document, string localName, string? parentName = null) =>
        document.Descendants()
            .FirstOrDefault(x => x.Name.LocalName == localName && (parentName is null || x.Parent?.Name.LocalName == parentName))
            ?.Value;

    private Settings ReadSettings() =>
        JsonSerializer.Deserialize<Settings>(File.ReadAllText(_settingsPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
        ?? new Settings(null, null, null, null);

    private class WifiNetworkInterface(string name, string description) : NetworkInterface
    {
        public override string Name => name;
        public override string Description => description;
        public override string Id => name;
        public override NetworkInterfaceType NetworkInterfaceType => NetworkInterfaceType.Wireless80211;
    }
}
