/*
 * Lists the states of the unit's Wi-Fi client: disabled, connecting, connected, failed,
 * unauthorized or disconnected, plus scan and WPS busy or failed states. StringEnumConverter makes
 * Json.NET carry them as name strings.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WifiStateEnum
    {
        /// <summary>
        /// Unknown is the first member, so it is 0 and the value any unset field holds.
        /// </summary>
        [Description("unknown")]
        [JsonProperty("unknown")]
        Unknown,

        [Description("disabled")]
        [JsonProperty("disabled")]
        Disabled,

        [Description("connecting")]
        [JsonProperty("connecting")]
        Connecting,

        [Description("AP not found")]
        [JsonProperty("AP not found")]
        ApNotFound,

        [Description("connected")]
        [JsonProperty("connected")]
        Connected,

        [Description("connection failed")]
        [JsonProperty("connection failed")]
        ConnectionFailed,

        [Description("scan done")]
        [JsonProperty("scan done")]
        ScanDone,

        [Description("unathorized")]
        [JsonProperty("unauthorized")]
        Unauthorized,

        [Description("disconnected")]
        [JsonProperty("disconnected")]
        Disconnected,

        /// <summary>
        /// The WPS and scan states share one enum with the connection states, so a single value
        /// reports any of these kinds.
        /// </summary>
        [Description("wps busy")]
        [JsonProperty("wps busy")]
        WpsBusy,

        [Description("wps failed")]
        [JsonProperty("wps failed")]
        WpsFailed,

        [Description("scan busy")]
        [JsonProperty("scan busy")]
        ScanBusy
    }
}
