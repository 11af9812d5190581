namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.IotData.Enums.Converters;
    using System.ComponentModel;

    [JsonConverter(typeof(ServerTipTypeEnumConverter))]
    public enum ServerTipTypeEnum
    {
        /// <summary>
        /// Values are fixed explicitly because stored integers depend on them; Unknown stays 0 as
        /// the fallback.
        /// </summary>
        Unknown = 0, //do not change order or values of enums or migration problems
        
        [Description("CALL_TO_ACTION")]
        CallToAction = 1,
        
        [Description("QUESTION")]
        Question = 2,
        
        [Description("INFO")]
        Info = 3
    }
}
