using System.Net;
using System.Net.Sockets;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Constants;
using Microsoft.Maui.Devices;
using Prism.Ioc;

namespace Ixdalin.Mobile.Core.Ui.Helpers;

public static class PermissionHelper
{
    private static readonly ISettingsManager? _settingsManager;

    /// <summary>
    /// Where the prompting connection attempt goes: the broadcast address by default.
    /// </summary>
    public static IPAddress LocalNetworkPromptAddress { get; set; } = IPAddress.Parse("255.255.255.255");
    
    /// <summary>
    /// Resolved once from the Prism container, so the container must be built before this class is
    /// first used.
    /// </summary>
    static PermissionHelper()
    {
        _settingsManager = ContainerLocator.Container.Resolve<ISettingsManager>();
    }
    
    /// <summary>
    /// Attempts to trigger an iOS local network prompt by making a network call 
    /// </summary>.
    /// <remarks>
    /// This method attempts a connection attempt to LocalNetworkPromptAddress (the broadcast address '255.255.255.255' by default) on port 8052.
    /// The attempt will definitely fail, but it will have triggered an iOS prompt asking for local network permissions by the user.
    /// </remarks>
    public static void TriggerLocalNetworkPromptOniOS()
    {
        // Runs only on iOS and only until the setting is cleared below; it defaults to true, so
        // the first call fires.
        if (DeviceInfo.Platform != DevicePlatform.iOS || !_settingsManager!.GetSettingValue(PreferenceConstants.TriggerLocalNetworkPromptOniOS, true))
            return;
        
        using (var client = new TcpClient())
        {
            try
            {
                // The connect always fails; the failure is ignored because the attempt alone makes
                // iOS show the local network prompt.
                client.Connect(LocalNetworkPromptAddress, 8052);
            }
            catch
            {
                //Do nothing, this is expected that this fails
            }
            client?.Close();
        }
        
        // Cleared after one attempt, so the prompt is never triggered again.
        _settingsManager!.SetSettingValue(PreferenceConstants.TriggerLocalNetworkPromptOniOS, false);
    }
}
