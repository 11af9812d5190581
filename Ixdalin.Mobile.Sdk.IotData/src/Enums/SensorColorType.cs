/*
 * Severity colours for a sensor reading, which Json.NET writes as strings.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorColorType
    {
        [JsonProperty("NORMAL")]
        Normal = 0,

        [JsonProperty("MEDIUM")]
        Medium = 1,

        [JsonProperty("HIGH")]
        High = 2,

        /// <summary>
        /// Unknown is 3, not 0, so an unset value reads as Normal.
        /// </summary>
        [JsonProperty("UNKNOWN")]
        Unknown = 3
    }
}
