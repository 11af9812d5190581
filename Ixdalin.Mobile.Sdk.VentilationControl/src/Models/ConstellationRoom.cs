namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// The room a unit is installed in, given by its room type number.
    /// </summary>
    public class ConstellationRoom
    {
        [JsonProperty("type")]
        public int Type { get; set; }
    }
}
