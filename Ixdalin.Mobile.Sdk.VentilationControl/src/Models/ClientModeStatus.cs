namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Client-mode state of the unit with its connectivity checks and the signal strength read from
    /// the RSSI.
    /// </summary>
    public class ClientModeStatus
    {
        public string Ip { get; set; }

        public string Mac { get; set; }

        public string Ssid { get; set; }

        public WifiStateEnum Status { get; set; }

        public bool InternetConnection { get; set; }

        public PingResponse PingGoogle { get; set; }

        public PingResponse PingIxdalin { get; set; }

        public int Rssi { get; set; }

        public WifiStrengthEnum SignalEvaluation { get; set; }
    }
}
