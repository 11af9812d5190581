/*
 * Holds a nearest-location reply, keeping latitude, longitude and distance as strings, so callers
 * must parse them before doing any arithmetic.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class ClosestLocationResponse
    {
        [Newtonsoft.Json.JsonProperty("latitude")]
        public string Latitude { get; set; }

        [Newtonsoft.Json.JsonProperty("longitude")]
        public string Longitude { get; set; }

        [Newtonsoft.Json.JsonProperty("Distance")]
        public string Distance { get; set; }
    }
}
