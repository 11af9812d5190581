/*
 * Models a weather answer in three parts. Current holds one value per parameter. History and
 * Forecast share WeatherDataXminHistoryForecast, which holds the same parameters as lists next to
 * a Time list of strings. Missing keys leave the numbers at 0 and the lists or objects null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Responses.IxdalinWeatherService
{
    public class WeatherDataXmin
    {
        [JsonProperty("current")]
        public WeatherDataXminCurrent Current { get; set; }
        /// <summary>
        /// History and Forecast use one type, so a field added there appears in both.
        /// </summary>
        [JsonProperty("history")]
        public WeatherDataXminHistoryForecast History { get; set; }
        [JsonProperty("forecast")]
        public WeatherDataXminHistoryForecast Forecast { get; set; }
    }

    /// <summary>
    /// The scalar fields are value types. An absent key leaves 0, which cannot be told apart from a
    /// real zero, and a JSON null makes deserialization throw.
    /// </summary>
    public class WeatherDataXminCurrent
    {
        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("temperature")]
        public double Temperature { get; set; }

        [JsonProperty("felttemperature")]
        public double FeltTemperature { get; set; }

        [JsonProperty("windspeed")]
        public double WindSpeed { get; set; }

        [JsonProperty("winddirection")]
        public int WindDirection { get; set; }

        [JsonProperty("relativehumidity")]
        public int RelativeHumidity { get; set; }

        /// <summary>
        /// The property name can be changed freely; only the attribute's key has to match the JSON.
        /// </summary>
        [JsonProperty("sealevelpressure")]
        public double SealevelPressure { get; set; }

        [JsonProperty("gni_instant")]
        public double GniInstant { get; set; }

        [JsonProperty("dni_instant")]
        public double DniInstant { get; set; }

        [JsonProperty("ghi_instant")]
        public double GhiInstant { get; set; }

        [JsonProperty("dif_instant")]
        public double DifInstant { get; set; }

        [JsonProperty("extraterrestrialradiation_instant")]
        public double ExtraTerrestrialRadiationInstant { get; set; }
    }

    /// <summary>
    /// Each list is a separate JSON array, and nothing checks that its length matches Time, so
    /// check bounds for each list.
    /// </summary>
    public class WeatherDataXminHistoryForecast
    {
        [JsonProperty("time")]
        public List<string> Time { get; set; }

        [JsonProperty("temperature")]
        public List<double> Temperature { get; set; }

        [JsonProperty("felttemperature")]
        public List<double> FeltTemperature { get; set; }

        [JsonProperty("windspeed")]
        public List<double> WindSpeed { get; set; }

        [JsonProperty("winddirection")]
        public List<int> WindDirection { get; set; }

        [JsonProperty("relativehumidity")]
        public List<int> RelativeHumidity { get; set; }

        [JsonProperty("sealevelpressure")]
        public List<double> SealevelPressure { get; set; }

        [JsonProperty("gni_instant")]
        public List<double> GniInstant { get; set; }

        [JsonProperty("dni_instant")]
        public List<double> DniInstant { get; set; }

        [JsonProperty("ghi_instant")]
        public List<double> GhiInstant { get; set; }

        [JsonProperty("dif_instant")]
        public List<double> DifInstant { get; set; }

        [JsonProperty("extraterrestrialradiation_instant")]
        public List<double> ExtraTerrestrialRadiationInstant { get; set; }
    }
}
