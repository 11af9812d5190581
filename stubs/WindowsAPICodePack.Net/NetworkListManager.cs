// Stand-in for Microsoft.WindowsAPICodePack.Net's NetworkListManager (Windows' Network List Manager): the networks the
// PC knows come from the "NetworkList" of the Wi-Fi settings file (path in LINK_WIFI_SETTINGS, else wifi-settings.json
// beside this assembly).
using System.Text.Json;

namespace Microsoft.WindowsAPICodePack.Net;

public enum NetworkConnectivityLevels
{
    Connected = 1,
    Disconnected = 2,
    All = 3
}

public class NetworkConnection
{
    public Guid AdapterId { get; init; }
}

public class Network
{
    public string Description { get; init; } = "";
    public bool IsConnected { get; init; }
    public List<NetworkConnection> Connections { get; init; } = new();
}

public static class NetworkListManager
{
    private record Settings(List<Network>? NetworkList);

    public static IEnumerable<Network> GetNetworks(NetworkConnectivityLevels level)
    {
        var path = Environment.GetEnvironmentVariable("LINK_WIFI_SETTINGS") ?? Path.Combine(AppContext.BaseDirectory, "wifi-settings.json");
        var networks = File.Exists(path)
            ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })?.NetworkList
            : null;
        return (networks ?? new())
            .Where(x => level == NetworkConnectivityLevels.All || (level == NetworkConnectivityLevels.Connected) == x.IsConnected)
            .ToList();
    }
}
