namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// A whole-number setting with its unit, e.g. a room size class or an occupation count.
    /// </summary>
    public class UnitValueInt
    {
        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }
    }
}
