/*
 * Nests the global settings under "global"; with Global null the attribute omits the key and an
 * empty object is sent.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;

    /// <summary>
    /// Constellation settings to write.
    /// </summary>
    public class ConstellationRequest
    {
        [JsonProperty("global", NullValueHandling = NullValueHandling.Ignore)]
        public GlobalConstellationRequest Global { get; set; }
    }
}
