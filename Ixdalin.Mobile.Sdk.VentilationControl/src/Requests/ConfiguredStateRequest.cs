namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// Configured state to set on a HealthboxGo unit.
    /// </summary>
    public class ConfiguredStateRequest
    {
        public HealthboxGoConfiguredStateEnum State { get; set; }
    }
}
