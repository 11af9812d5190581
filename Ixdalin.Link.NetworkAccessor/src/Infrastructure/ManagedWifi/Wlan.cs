namespace Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.Wlan;

/// <summary>
/// Native WLAN values, numbered as Windows numbers them.
/// </summary>
public enum WlanInterfaceState
{
    Connected = 1,
    Disconnected = 4
}

public enum WlanProfileFlags
{
    AllUser = 0
}

public enum WlanReasonCode
{
    Success = 0
}

public enum WlanConnectionMode
{
    Profile = 0
}

public enum Dot11BssType
{
    Any = 3
}

public enum SetEapUserDataMode
{
    WlanSetEaphostDataAllUsers = 1
}

/// <summary>
/// An SSID as raw bytes; only the first SSIDLength bytes count.
/// </summary>
public struct Dot11Ssid
{
    public uint SSIDLength;
    public byte[] SSID;
}

public struct WlanAvailableNetwork
{
    public Dot11Ssid dot11Ssid;
}

public struct WlanProfileInfo
{
    public string profileName;
}

public struct WlanConnectionAttributes
{
    public string profileName;
}

/// <summary>
/// notificationCode 10 means the connection completed, 11 that the attempt failed.
/// </summary>
public struct WlanNotificationData
{
    public int notificationCode;
}

public struct WlanConnectionNotificationData
{
    public WlanReasonCode wlanReasonCode;
}
