/*
 * Serializes a history day count, an authorization header and product family names. A null
 * HistoryDays is written as JSON null, because no NullValueHandling is set.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    public class UserDevicesRequest
    {
        [JsonProperty("historyDays")]
        public int? HistoryDays { get; set; }

        [JsonProperty("authorizationHeader")]
        public string AuthorizationHeader { get; set; }

        [JsonProperty("productFamilies")]
        public string[] ProductFamilies { get; set; }
    }
}
