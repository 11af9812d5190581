namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// An error the unit reports, with its severity parsed; Message carries a client-side failure
    /// text.
    /// </summary>
    public class Error
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("severity")]
        public FailureSeverityEnum Severity { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
