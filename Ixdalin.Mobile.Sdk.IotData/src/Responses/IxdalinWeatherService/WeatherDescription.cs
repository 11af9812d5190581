/*
 * Holds a description block: a numeric Id as a float plus main, description and icon strings, each
 * taken from its own JSON key.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherDescription
    {
        [JsonProperty("id")]
        public float Id { get; set; }

        [JsonProperty("main")]
        public string Main { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

    }
}
