/*
 * Carries the hub URL that Signalr.Initialize connects to.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public class SignalrConfig
    {
        public string DevComHubUrl { get; set; }
    }
}
