/*
 * Holds a location's name, coordinates, height and time zone string. Absent numeric keys read as 0
 * and absent strings as null.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherMetadata
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("height")]
        public double Height { get; set; }

        [JsonProperty("timezone")]
        public string TimeZone { get; set; }
    }
}
