using System.Net.NetworkInformation;
using System.Text;
using Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.Wlan;
using WlanApi;

namespace Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.WlanClient;

/// <summary>
/// One Wi-Fi interface of the PC, on the native WLAN service.
/// </summary>
public class WlanInterface
{
    public delegate void WlanConnectionNotificationEventHandler(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData);

    /// <summary>
    /// Raised on a service thread when a connection completes or fails.
    /// </summary>
    public event WlanConnectionNotificationEventHandler WlanConnectionNotification;

    private readonly WifiAdapter _adapter;

    public WlanInterface(WifiAdapter adapter)
    {
        _adapter = adapter;
        _adapter.Notification += notification => WlanConnectionNotification?.Invoke(
            new WlanNotificationData { notificationCode = notification.Code },
            new WlanConnectionNotificationData { wlanReasonCode = (WlanReasonCode)notification.Reason });
    }

    public WlanInterfaceState InterfaceState =>
        _adapter.ConnectedProfile is null ? WlanInterfaceState.Disconnected : WlanInterfaceState.Connected;

    public WlanConnectionAttributes CurrentConnection => new() { profileName = _adapter.ConnectedProfile };

    public NetworkInterface NetworkInterface => _adapter.NetworkInterface;

    /// <summary>
    /// Asks the adapter to look for networks in range.
    /// </summary>
    public void Scan() => _adapter.Scan();

    public Task<WlanAvailableNetwork[]> GetNetworks() =>
        Task.FromResult(_adapter.VisibleNetworks.Select(ssid =>
        {
            var bytes = Encoding.UTF8.GetBytes(ssid);
            return new WlanAvailableNetwork { dot11Ssid = new Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length } };
        }).ToArray());

    public WlanProfileInfo[] GetProfiles() =>
        _adapter.ProfileNames.Select(x => new WlanProfileInfo { profileName = x }).ToArray();

    public void SetProfile(WlanProfileFlags flags, string profileXml, bool overwrite) => _adapter.SetProfile(profileXml, overwrite);

    public void SetProfileEapXmlUserData(SetEapUserDataMode mode, string profileName, string userDataXml, bool throwOnError) =>
        _adapter.SetEapUserData(profileName, userDataXml);

    /// <summary>
    /// Starts connecting with a stored profile; the outcome comes as a WlanConnectionNotification.
    /// </summary>
    public void Connect(WlanConnectionMode connectionMode, Dot11BssType bssType, string profile) => _adapter.Connect(profile);
}
