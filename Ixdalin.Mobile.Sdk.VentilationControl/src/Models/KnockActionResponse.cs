namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Answer to a knock. Authenticated turns true once the unit hands out its API key, which later
    /// calls send along.
    /// </summary>
    public class KnockActionResponse
    {
        [JsonProperty("authenticated")]
        public bool Authenticated { get; set; }

        [JsonProperty("api_key")]
        public string ApiKey { get; set; }
    }
}
