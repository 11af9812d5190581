namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Connectivity part of the client-mode status: the ping results and the RSSI.
    /// </summary>
    public class ClientModePingStatus
    {
        public string Status { get; set; }

        public bool InternetConnection { get; set; }

        public PingResponse PingGoogle { get; set; }

        public PingResponse PingIxdalin { get; set; }

        public int Rssi { get; set; }
    }
}
