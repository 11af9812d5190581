namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Result of one ping the unit made from client mode; Error is true when the host did not
    /// answer.
    /// </summary>
    public class PingResponse
    {
        [JsonProperty("error")]
        public bool Error { get; set; }
    }
}
