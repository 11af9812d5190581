/*
 * Wraps one string, the time zone name, from a weather-service reply.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class TimeZoneResponse
    {
        [Newtonsoft.Json.JsonProperty("timezone_name")]
        public string TimezoneName{ get; set; }

    }
}
