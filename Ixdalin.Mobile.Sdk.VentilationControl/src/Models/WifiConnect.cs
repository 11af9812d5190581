namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Credentials sent to the unit so it joins a network; Security is the wire name of the
    /// security type.
    /// </summary>
    public class WifiConnect
    {
        [JsonProperty("ssid")]
        public string Ssid { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("security")]
        public string Security { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
