namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Installation details of a Waves unit gathered from its room, constellation and calibration
    /// settings.
    /// </summary>
    public class WavesInstallationDetails
    {
        public double MaxPressure { get; set; }

        public double Pressure { get; set; }

        public string RoomType { get; set; }

        public double Nominal { get; set; }

        public string Country { get; set; }

        public string Icon { get; set; }

        public string DeviceName { get; set; }

        public string WarrantyNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string DeviceType { get; set; }
    }
}
