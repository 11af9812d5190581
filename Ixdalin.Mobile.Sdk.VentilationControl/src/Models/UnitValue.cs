namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// A reading or setting as the unit reports it: the value as text with its unit, e.g. "21.5"
    /// and "C". Callers parse the text themselves.
    /// </summary>
    public class UnitValue
    {
        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
