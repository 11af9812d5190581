namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Sensitivity preset of one sensor.
    /// </summary>
    public class SensorPresets
    {
        public SensorTypeEnum SensorType { get; set; }

        public SensitivityEnum Sensitivity { get; set; }
    }
}
