namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Installation details of a HealthboxGo unit gathered from its room and constellation
    /// settings.
    /// </summary>
    public class HealthboxGoInstallationDetails
    {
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
