namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Current readings for the installer page; a sensor the unit lacks stays null.
    /// </summary>
    public class LiveConstellationValues
    {
        public UnitValue Airflow { get; set; }

        public UnitValue Co2 { get; set; }

        public UnitValue Voc { get; set; }

        public UnitValue H20 { get; set; }

        public UnitValue Temperature { get; set; }

        public UnitValue Light { get; set; }

        public UnitValue Noise { get; set; }

        public UnitValue Dust1 { get; set; }

        public UnitValue Dust10 { get; set; }

        public UnitValue Dust25 { get; set; }

        public UnitValue Dust40 { get; set; }
    }
}
