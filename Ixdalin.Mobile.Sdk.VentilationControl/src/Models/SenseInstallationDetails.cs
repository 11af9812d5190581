namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// Installation details of a Sense unit read from its global constellation settings.
    /// </summary>
    public class SenseInstallationDetails
    {
        public BuildingType BuildingType { get; set; }

        public string Country { get; set; }

        public string DeviceType { get; set; }

        public string FirmWareVersion { get; set; }

        public int Occupation { get; set; }

        public RoomType RoomType { get; set; }

        public string WarrantyNumber { get; set; }

        public string SerialNumber { get; set; }

        public bool VentilationPossible { get; set; }

        public int ZoneSize { get; set; }
    }
}
