/*
 * Tip actions whose JSON is handled by ServerTipActionEnumConverter; None and OpenUrl carry NONE
 * and OPEN_URL Description text, and Unknown has none.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.IotData.Enums.Converters;
    using System.ComponentModel;

    [JsonConverter(typeof(ServerTipActionEnumConverter))]
    public enum ServerTipActionEnum
    {
        Unknown = 0,

        [Description("NONE")]
        None = 1,

        [Description("OPEN_URL")]
        OpenUrl = 2
    }
}
