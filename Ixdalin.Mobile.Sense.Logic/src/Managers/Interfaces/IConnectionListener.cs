using Ixdalin.Mobile.Sense.Logic.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// Watches for connection changes between the phone and devices.
/// </summary>
public interface IConnectionListener
{
    /// <summary>
    /// Start listening to connectionchanges 
    /// </summary>
    /// <param name="funcGetPhoneWifiSsidAsync"></param>
    /// <param name="appLocation">If specified, callbacks will be suppressed while changes are applied.</param>
    void StartListeningToChanges(Func<Task<string?>> funcGetPhoneWifiSsidAsync,
        AppLocationEnum appLocation = AppLocationEnum.Unknown);

    /// <summary>
    /// Suppresses sending events until <see cref="StartListeningToChanges"/> is called again.
    /// </summary>
    void SuppressEvents();
}
