namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// An actuator of the unit, e.g. the "fan controller", with its readings.
    /// </summary>
    public class ConstellationActuator
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parameter")]
        public ConstellationActuatorParameter Parameter { get; set; }
    }
}
