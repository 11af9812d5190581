namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// The network the unit is joined to in client mode and its state there.
    /// </summary>
    public class WifiConfiguration
    {
        public string IpAddress { get; set; }

        public string MacAddress { get; set; }

        public string NetworkName { get; set; }

        public WifiStateEnum Status { get; set; }
    }
}
