namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// Internet reachability checks.
/// </summary>
public interface IConnectivityManager
{
    /// <summary>
    /// Checks if there is wifi connection and if so if the internet works
    /// </summary>
    /// <returns></returns>
    Task<bool> HasValidInternetConnectionAsync();

    /// <summary>
    /// This code method uses the Ixdalin welcome page to verify if the device can connect to the server.
    /// </summary>
    /// <returns></returns>
    Task<bool> CanConnectToIxdalinServerAsync();
}
