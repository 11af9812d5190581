namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Progress of the airflow calibration, with the state parsed from the unit's text.
    /// </summary>
    public class CalibrationState
    {
        public CalibrationStateEnum Id { get; set; }

        public double Progress { get; set; }

        public double Remaining { get; set; }
    }
}
