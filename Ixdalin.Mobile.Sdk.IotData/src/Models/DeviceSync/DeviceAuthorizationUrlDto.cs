/*
 * Carries an authorization result code and an authorization URL as plain strings, under JSON keys
 * of the same names.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync
{
    public class DeviceAuthorizationUrlDto 
    {
        [JsonProperty("AuthorizationResultCode")]
        public string AuthorizationResultCode { get; set; }
        [JsonProperty("AuthorizationUrl")]
        public string AuthorizationUrl { get; set; }
    }
}
