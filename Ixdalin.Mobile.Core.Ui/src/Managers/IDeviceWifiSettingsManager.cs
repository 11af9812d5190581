/*
 * Contract for opening the Wi-Fi settings and reading the current network's SSID asynchronously.
 */
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IDeviceWifiSettingsManager
    {
        void JumpToWifiSettings();

        Task<string> GetCurrentWifiSSID();
    }
}
