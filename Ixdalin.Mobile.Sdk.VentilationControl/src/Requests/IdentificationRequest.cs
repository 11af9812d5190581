namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;

    /// <summary>
    /// Starts (Start true) or stops the unit's identification signal.
    /// </summary>
    public class IdentificationRequest
    {
        [JsonProperty("start")]
        public bool Start { get; set; }
    }
}
