/*
 * Holds unit labels as plain strings, one per measurement key, and nothing here converts values or
 * checks the labels. Several keys match those of WeatherData1HHistoryForecast, but no code links
 * the two types.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherUnits
    {
        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("pressure")]
        public string Pressure { get; set; }

        [JsonProperty("relativehumidity")]
        public string RelativeHumidity { get; set; }

        [JsonProperty("radiation")]
        public string Radiation { get; set; }

        [JsonProperty("temperature")]
        public string Temperature { get; set; }

        [JsonProperty("windspeed")]
        public string WindSpeed { get; set; }

        [JsonProperty("winddirection")]
        public string WindDirection { get; set; }

        [JsonProperty("precipitation_probability")]
        public string PrecipitationProbability { get; set; }

        /// <summary>
        /// The key here is "cloudcover", while the series class uses "totalcloudcover", so match
        /// them by hand when pairing units with series.
        /// </summary>
        [JsonProperty("cloudcover")]
        public string CloudCover { get; set; }

        [JsonProperty("sunshinetime")]
        public string SunshineTime { get; set; }

        [JsonProperty("visibility")]
        public string Visibility { get; set; }

        [JsonProperty("co")]
        public string Co { get; set; }

        [JsonProperty("precipitation")]
        public string Precipitation { get; set; }
    }
}
