namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// State of the unit and the result of its last calibration.
    /// </summary>
    public class DeviceInformation
    {
        public DeviceStateEnum DeviceState { get; set; }

        public CalibrationInformationResponse CalibrationResult { get; set; }
    }
}
