namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Configured state sent to the unit as its description text.
    /// </summary>
    public class ConfiguredStateRequestDto
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }
}
