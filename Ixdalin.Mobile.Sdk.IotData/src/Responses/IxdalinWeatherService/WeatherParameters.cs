/*
 * Receives a flat set of weather readings, each a float mapped from a snake_case JSON key, plus
 * one string. Every property sets NullValueHandling.Ignore, so a JSON null is skipped on reading
 * instead of failing the float conversion. A reading that is absent, null or zero therefore shows
 * 0 in every case, and callers cannot tell these apart.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherParameters
    {
        /// <summary>
        /// Without Ignore, Newtonsoft throws on a null for a non-nullable float; with it, the
        /// property keeps its initial 0. On writing, floats are never null, so every key is always
        /// written.
        /// </summary>
        [JsonProperty("felt_temperature", NullValueHandling = NullValueHandling.Ignore)]
        public float FeltTemperature { get; set; }

        [JsonProperty("temperature", NullValueHandling = NullValueHandling.Ignore)]
        public float Temperature { get; set; }

        /// <summary>
        /// The keys ending in _1h or _3h are separate JSON entries from the unsuffixed ones. Each
        /// is stored on its own, and none is derived from another.
        /// </summary>
        [JsonProperty("temperature_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float Temperature1H { get; set; }

        [JsonProperty("felt_temperature_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float FeltTemperature1H { get; set; }

        [JsonProperty("wind_speed", NullValueHandling = NullValueHandling.Ignore)]
        public float WindSpeed { get; set; }

        [JsonProperty("wind_speed_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float WindSpeed1H { get; set; }

        [JsonProperty("wind_direction", NullValueHandling = NullValueHandling.Ignore)]
        public float WindDirection { get; set; }

        [JsonProperty("wind_direction_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float WindDirection1H { get; set; }

        /// <summary>
        /// WindGust has no _1h counterpart here, unlike wind speed and wind direction.
        /// </summary>
        [JsonProperty("wind_gust", NullValueHandling = NullValueHandling.Ignore)]
        public float WindGust { get; set; }

        [JsonProperty("relative_humidity", NullValueHandling = NullValueHandling.Ignore)]
        public float RelativeHumidity { get; set; }

        [JsonProperty("relative_humidity_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float RelativeHumidity1H { get; set; }

        [JsonProperty("pressure", NullValueHandling = NullValueHandling.Ignore)]
        public float Pressure { get; set; }

        /// <summary>
        /// Pressure, GroundLevelPressure and SeaLevelPressure come from three keys, and none is
        /// computed from the others.
        /// </summary>
        [JsonProperty("ground_level_pressure", NullValueHandling = NullValueHandling.Ignore)]
        public float GroundLevelPressure { get; set; }

        [JsonProperty("sea_level_pressure", NullValueHandling = NullValueHandling.Ignore)]
        public float SeaLevelPressure { get; set; }

        [JsonProperty("sea_level_pressure_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float SeaLevelPressure1H { get; set; }

        [JsonProperty("precipitation_probability_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float PrecipitationProbability1H { get; set; }

        [JsonProperty("convective_precipitation_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float ConvectivePrecipitation1H { get; set; }

        [JsonProperty("visibility", NullValueHandling = NullValueHandling.Ignore)]
        public float Visibility { get; set; }

        [JsonProperty("cloud_cover", NullValueHandling = NullValueHandling.Ignore)]
        public float CloudCover { get; set; }

        /// <summary>
        /// IsDayLight1H is read as a float, and any conversion to a flag is left to callers.
        /// </summary>
        [JsonProperty("is_day_light_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float IsDayLight1H { get; set; }

        [JsonProperty("uv_index_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float UvIndex1H { get; set; }

        /// <summary>
        /// The rain and snow values for different spans stay in separate fields, and nothing here
        /// combines them.
        /// </summary>
        [JsonProperty("rain_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float Rain1H { get; set; }

        [JsonProperty("rain_3h", NullValueHandling = NullValueHandling.Ignore)]
        public float Rain3H { get; set; }

        [JsonProperty("snow_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float Snow1H { get; set; }

        [JsonProperty("snow_3h", NullValueHandling = NullValueHandling.Ignore)]
        public float Snow3H { get; set; }

        [JsonProperty("snowfraction_1h", NullValueHandling = NullValueHandling.Ignore)]
        public float SnowFraction1H { get; set; }

        /// <summary>
        /// RainSport1H is the only string. It stays null when the key is absent or null, and its
        /// content is passed through unparsed.
        /// </summary>
        [JsonProperty("rainspot_1h", NullValueHandling = NullValueHandling.Ignore)]
        public string RainSport1H { get; set; }

        [JsonProperty("dni_instant", NullValueHandling = NullValueHandling.Ignore)]
        public float DniInstant { get; set; }

        [JsonProperty("gni_instant", NullValueHandling = NullValueHandling.Ignore)]
        public float GniInstant { get; set; }

        [JsonProperty("dif_instant", NullValueHandling = NullValueHandling.Ignore)]
        public float DifInstant { get; set; }

        [JsonProperty("ghi_instant", NullValueHandling = NullValueHandling.Ignore)]
        public float GhiInstant { get; set; }

        [JsonProperty("extraterrestrialradiation_instant", NullValueHandling = NullValueHandling.Ignore)]
        public float ExtraTerrestrialRadiationInstant { get; set; }

        /// <summary>
        /// The area minimum and maximum are independent fields, and nothing checks that the minimum
        /// is not above the maximum.
        /// </summary>
        [JsonProperty("maximum_area_temperature", NullValueHandling = NullValueHandling.Ignore)]
        public float MaximumAreaTemperature { get; set; }

        [JsonProperty("minimum_area_temperature", NullValueHandling = NullValueHandling.Ignore)]
        public float MinimumAreaTemperature { get; set; }
    }
}
