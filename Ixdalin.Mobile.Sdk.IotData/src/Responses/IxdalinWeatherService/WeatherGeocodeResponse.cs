/*
 * Maps a geocoding answer onto clearer names: "zip" fills PostalCode, "name" fills CityName and
 * "country" fills CountryCode. Missing coordinates read as 0.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherGeocodeResponse
    {
        [JsonProperty("zip")]
        public string PostalCode { get; set; }

        [JsonProperty("name")]
        public string CityName { get; set; }

        [JsonProperty("country")]
        public string CountryCode { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
