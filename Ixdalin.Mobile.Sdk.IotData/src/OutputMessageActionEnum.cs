/*
 * Actions an output message can carry, each tagged with a JsonProperty name and an upper-case
 * Description text.
 */
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.IotData
{
    using Newtonsoft.Json;

    public enum OutputMessageActionEnum
    {
        [JsonProperty("none")]
        [Description("NONE")]
        None,

        [JsonProperty("open_url")]
        [Description("OPEN_URL")]
        OpenUrl,

        [JsonProperty("open_url")]
        [Description("OPEN_URL")]
        OPEN_URL
    }
}
