/*
 * Models an hourly weather reply with three sections: one current-conditions record, plus history
 * and forecast blocks that share a single type. Every current reading is an int or double rather
 * than a nullable type. A key absent from the JSON therefore leaves 0, which looks the same as a
 * real zero reading. A JSON null sent for one of these keys makes Newtonsoft throw during
 * deserialization instead of yielding a value. Time and rain-spot data stay raw strings for the
 * caller to interpret.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    /// <summary>
    /// Root object of the hourly reply; any of its three sections is null when its key is missing.
    /// </summary>
    public class WeatherData1H
    {
        [Newtonsoft.Json.JsonProperty("current")]
        public WeatherData1HCurrent Current { get; set; }
        /// <summary>
        /// History and Forecast use the same type, so past and future hours are read through
        /// identical fields.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("history")]
        public WeatherData1HHistoryForecast History { get; set; }
        [Newtonsoft.Json.JsonProperty("forecast")]
        public WeatherData1HHistoryForecast Forecast { get; set; }
    }

    public class WeatherData1HCurrent
    {
        /// <summary>
        /// Kept as the raw string from the service; it is not parsed into DateTime here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("time")]
        public string Time { get; set; }
        [Newtonsoft.Json.JsonProperty("sunshinetime")]
        public int SunshineTime { get; set; }

        [Newtonsoft.Json.JsonProperty("lowclouds")]
        public int LowClouds { get; set; }
        
        [Newtonsoft.Json.JsonProperty("midclouds")]
        public int MidClouds { get; set; }
        
        [Newtonsoft.Json.JsonProperty("highclouds")]
        public int HighClouds { get; set; }
        
        [Newtonsoft.Json.JsonProperty("visibility")]
        public int Visibility { get; set; }
        
        [Newtonsoft.Json.JsonProperty("totalcloudcover")]
        public int TotalCloudCover { get; set; }

        [Newtonsoft.Json.JsonProperty("precipitation")]
        public double Precipitation { get; set; }

        [Newtonsoft.Json.JsonProperty("snowfraction")]
        public double SnowFraction { get; set; }

        /// <summary>
        /// Kept as an unparsed string; its format is left to the caller.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("rainspot")]
        public string RainSpot { get; set; }

        [Newtonsoft.Json.JsonProperty("temperature")]
        public double Temperature { get; set; }

        [Newtonsoft.Json.JsonProperty("felttemperature")]
        public double FeltTemperature { get; set; }

        [Newtonsoft.Json.JsonProperty("pictocode")]
        public int PictoCode { get; set; }

        [Newtonsoft.Json.JsonProperty("windspeed")]
        public double WindSpeed { get; set; }

        [Newtonsoft.Json.JsonProperty("winddirection")]
        public int WindDirection { get; set; }

        [Newtonsoft.Json.JsonProperty("relativehumidity")]
        public int RelativeHumidity { get; set; }

        [Newtonsoft.Json.JsonProperty("sealevelpressure")]
        public double SeaLevelPressure { get; set; }

        [Newtonsoft.Json.JsonProperty("precipitation_probability")]
        public int PrecipitationProbability { get; set; }

        [Newtonsoft.Json.JsonProperty("convective_precipitation")]
        public double ConvectivePrecipitation { get; set; }

        /// <summary>
        /// Read as an int, not a bool, so callers compare the number themselves.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isdaylight")]
        public int IsDayLight { get; set; }

        [Newtonsoft.Json.JsonProperty("uvindex")]
        public int UvIndex { get; set; }

    }
}
