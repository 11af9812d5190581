namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Readings of an actuator; for the fan controller the current flow rate.
    /// </summary>
    public class ConstellationActuatorParameter
    {
        [JsonProperty("flow_rate")]
        public UnitValue FlowRate { get; set; }
    }
}
