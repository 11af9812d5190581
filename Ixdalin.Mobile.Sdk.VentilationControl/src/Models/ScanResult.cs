namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// A network found by the unit's scan, with the security type parsed from the unit's text.
    /// </summary>
    public class ScanResult
    {
        public string Ssid { get; set; }

        public double SignalStrength { get; set; }

        public WifiSecurityEnum Security { get; set; }

        public double Channel { get; set; }
    }
}
