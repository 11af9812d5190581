namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Brightness of a LED group in percent; 0 means the group is off.
    /// </summary>
    public class LedBrightness
    {
        [JsonProperty("brightness")]
        public int Brightness { get; set; }
    }
}
