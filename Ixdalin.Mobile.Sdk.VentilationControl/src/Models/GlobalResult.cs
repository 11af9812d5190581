namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Plain acknowledgement of a command; Result is "OK" when the unit accepted it.
    /// </summary>
    public class GlobalResult
    {
        [JsonProperty("result")]
        public string Result { get; set; }
    }
}
