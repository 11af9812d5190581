using Microsoft.Maui.Networking;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

/// <summary>
/// Quick check of the phone's own network state, made before a cloud call; it does not contact any
/// server (IConnectivityManager does that).
/// </summary>
public static class ConnectivityCheck
{
    public static bool HasInternetAccess()
    {
        return Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
    }
}
