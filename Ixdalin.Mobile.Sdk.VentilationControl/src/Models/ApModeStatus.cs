namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Access point state of the unit, with the status parsed from its description text.
    /// </summary>
    public class ApModeStatus
    {
        public ApModeStatusEnum Status { get; set; }

        public string ConnectionError { get; set; }

        public string Ssid { get; set; }

        public string Ip { get; set; }

        public string Mac { get; set; }
    }
}
