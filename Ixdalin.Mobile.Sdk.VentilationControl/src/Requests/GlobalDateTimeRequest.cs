namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;

    /// <summary>
    /// Date, time and time zone to set on the unit.
    /// </summary>
    public class GlobalDateTimeRequest
    {
        [JsonProperty("timezone")]
        public string Timezone { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }
    }
}
