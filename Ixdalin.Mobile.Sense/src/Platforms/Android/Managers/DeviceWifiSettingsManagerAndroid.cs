/*
 * Reads the SSID of the connected Wi-Fi network and opens the system Wi-Fi settings, both through
 * an activity context that is resolved on first use and then cached.
 */
using Android.Content;
using Android.Net.Wifi;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Core.Ui.Managers;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class DeviceWifiSettingsManagerAndroid : IDeviceWifiSettingsManager
    {
        private Context _context;
        private Context Context => _context ?? (_context = Platform.CurrentActivity);

        public Task<string> GetCurrentWifiSSID()
        {
            var wifiManager = (WifiManager)Context.GetSystemService(Context.WifiService);
            if (wifiManager != null)
            {
                var name = wifiManager.ConnectionInfo.SSID;

                // Android reports a named SSID wrapped in double quotes, which are stripped here:
                // "Home" with quotes becomes Home, while an unquoted value passes through
                // unchanged.
                if (name.StartsWith("\"") && name.EndsWith("\""))
                    name = name.Substring(1, name.Length - 2);

                return Task.FromResult(name);
            }

            return null;
        }

        public void JumpToWifiSettings()
        {
            var wifiIntent = new Intent(global::Android.Provider.Settings.ActionWifiSettings);
            // The settings screen starts as a new task, and SingleTop reuses the settings activity
            // if it is already at the top.
            wifiIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            Context.StartActivity(wifiIntent);
        }
    }
}
