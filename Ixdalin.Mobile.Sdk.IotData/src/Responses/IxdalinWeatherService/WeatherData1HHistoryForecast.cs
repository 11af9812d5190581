/*
 * Receives weather series as JSON arrays. Time holds the timestamps as strings, and each other
 * list holds one parameter as a separate array. Nothing ties the lists together, so an index that
 * is valid for Time may be out of range for another list. Lists of int and double make
 * deserialization throw on a null element.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherData1HHistoryForecast
    {
        /// <summary>
        /// The timestamps stay unparsed strings, and callers convert them.
        /// </summary>
        [JsonProperty("time")]
        public List<string> Time { get; set; }
        [JsonProperty("sunshinetime")]
        public List<int> SunshineTime { get; set; }

        [JsonProperty("lowclouds")]
        public List<int> LowClouds { get; set; }

        [JsonProperty("midclouds")]
        public List<int> MidClouds { get; set; }

        [JsonProperty("highclouds")]
        public List<int> HighClouds { get; set; }

        [JsonProperty("visibility")]
        public List<int> Visibility { get; set; }

        [JsonProperty("totalcloudcover")]
        public List<int> TotalCloudCover { get; set; }

        /// <summary>
        /// Precipitation and SnowFraction are doubles, while the cloud and visibility lists are
        /// ints. A fractional number in an int array makes Newtonsoft throw.
        /// </summary>
        [JsonProperty("precipitation")]
        public List<double> Precipitation { get; set; }

        [JsonProperty("snowfraction")]
        public List<double> SnowFraction { get; set; }

        [JsonProperty("rainspot")]
        public List<string> RainSpot { get; set; }

        [JsonProperty("temperature")]
        public List<double> Temperature { get; set; }

        [JsonProperty("felttemperature")]
        public List<double> FeltTemperature { get; set; }

        /// <summary>
        /// PictoCode, RainSpot and IsDayLight are passed through as received, and this class gives
        /// them no meaning.
        /// </summary>
        [JsonProperty("pictocode")]
        public List<int> PictoCode { get; set; }

        [JsonProperty("windspeed")]
        public List<double> WindSpeed { get; set; }

        [JsonProperty("winddirection")]
        public List<int> WindDirection { get; set; }

        [JsonProperty("relativehumidity")]
        public List<int> RelativeHumidity { get; set; }

        [JsonProperty("sealevelpressure")]
        public List<double> SeaLevelPressure { get; set; }

        [JsonProperty("precipitation_probability")]
        public List<int> PrecipitationProbability { get; set; }

        [JsonProperty("convective_precipitation")]
        public List<double> ConvectivePrecipitation { get; set; }

        [JsonProperty("isdaylight")]
        public List<int> IsDayLight { get; set; }

        [JsonProperty("uvindex")]
        public List<int> UvIndex { get; set; }
    }
}
