/*
 * Lists Wi-Fi security kinds, from open and WEP through the WPA, WPA2 and WPA3 personal and
 * enterprise variants. StringEnumConverter makes Json.NET carry them as name strings.
 * IEspService.LinkDeviceToHomeWifiAsync takes one of these together with the SSID and password.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WifiSecurityEnum
    {
        /// <summary>
        /// Unknown is the first member and so 0, the default for an unset value.
        /// LinkDeviceToHomeWifiAsync defaults to Open instead.
        /// </summary>
        [Description("unknown")]
        Unknown,

        [Description("open")]
        [JsonProperty("open")]
        Open,

        [Description("wep")]
        [JsonProperty("wep")]
        Wep,

        [Description("wpa_psk")]
        [JsonProperty("wpa_psk")]
        WpaPsk,

        [Description("wpa2_psk")]
        [JsonProperty("wpa2_psk")]
        Wpa2Psk,

        [Description("wpa3_psk")]
        [JsonProperty("wpa3_psk")]
        Wpa3Psk,

        [Description("wpa")]
        [JsonProperty("wpa")]
        Wpa,

        [Description("wpa2")]
        [JsonProperty("wpa2")]
        Wpa2,

        [Description("wpa3")]
        [JsonProperty("wpa3")]
        Wpa3,

        [Description("wpa_wpa2_psk")]
        [JsonProperty("wpa_wpa2_psk")]
        WpaWpa2Psk,

        [Description("wpa_enterprise")]
        [JsonProperty("wpa_enterprise")]
        WpaEnterprise,

        [Description("wpa2_enterprise")]
        [JsonProperty("wpa2_enterprise")]
        Wpa2Enterprise,

        /// <summary>
        /// The enterprise members sit after the personal ones, so their numbers say nothing about
        /// strength of security.
        /// </summary>
        [Description("wpa3_enterprise")]
        [JsonProperty("wpa3_enterprise")]
        Wpa3Enterprise,

        /// <summary>
        /// WPA2 enterprise with AES and SHA-256, a network that asks for a username and password.
        /// </summary>
        [Description("wpa2_ent_aes_sha256")]
        [JsonProperty("wpa2_ent_aes_sha256")]
        WPA2_Ent_AES_SHA256
    }
}
