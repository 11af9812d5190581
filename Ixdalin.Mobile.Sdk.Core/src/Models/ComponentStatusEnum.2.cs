/*
 * Component status read and written as lowercase strings through EnumMember, such as Moving as
 * "moving"; Unknown has no attribute and is written as "Unknown".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum ComponentStatusEnum
  {
    Unknown,
    [EnumMember(Value = "online")]
    Online,
    [EnumMember(Value = "offline")]
    Offline,
    [EnumMember(Value = "error")]
    Error,
    [EnumMember(Value = "ready")]
    Ready,
    [EnumMember(Value = "moving")]
    Moving,
  }
}
