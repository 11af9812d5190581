using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    /// <summary>
    /// Converted by its EnumMember text, so Unknown is written as its member name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RoofActionEnum
    {
        Unknown,
        [EnumMember(Value = "fully_open")]
        FullyOpen,
        [EnumMember(Value = "fully_closed")]
        FullyClosed,
        [EnumMember(Value = "tilt")]
        Tilt,
        [EnumMember(Value = "stack")]
        Stack
    }
}
