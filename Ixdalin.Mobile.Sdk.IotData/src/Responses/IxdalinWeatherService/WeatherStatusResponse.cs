/*
 * Groups the "dt" string with metadata, parameters and description objects, each of which stays
 * null when its key is absent.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherStatusResponse
    {
        /// <summary>
        /// Inside this class, DateTime names this string property, so the System type has to be
        /// written in full here.
        /// </summary>
        [JsonProperty("dt")]
        public string DateTime { get; set; }

        [JsonProperty("metadata")]
        public WeatherMetadata Metadata { get; set; }

        [JsonProperty("parameters")]
        public WeatherParameters Parameters { get; set; }

        [JsonProperty("description")]
        public WeatherDescription Description { get; set; }
    }
}
