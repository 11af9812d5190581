/*
 * Chooses between a day and a week span; Json.NET reads and writes it as a string.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum DayWeekOption
    {
        [JsonProperty("day")]
        Day,

        [JsonProperty("week")]
        Week
    }
}
