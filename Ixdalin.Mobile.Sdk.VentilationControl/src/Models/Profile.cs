namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// A ventilation profile the unit offers: its name and level.
    /// </summary>
    public class Profile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("level")]
        public double Level { get; set; }
    }
}
