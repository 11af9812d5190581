/*
 * Component subtypes serialized by StringEnumConverter; every EnumMember value equals its member
 * name, and the later members have none, so each member's JSON text is its own name.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum ComponentSubType
  {
    Unknown,

    [EnumMember(Value = "Sense")] 
    Sense,

    [EnumMember(Value = "White")] 
    White,
    
    [EnumMember(Value = "Rgb")] 
    Rgb,
    
    [EnumMember(Value = "Skye")] 
    Skye,

    [EnumMember(Value = "Camargue")] 
    Camargue,
    
    [EnumMember(Value = "Vertical")] 
    Vertical,
    
    [EnumMember(Value = "Horizontal")] 
    Horizontal,

    [EnumMember(Value = "Waves")] 
    Waves,
    
    [EnumMember(Value = "Tilt")] 
    Tilt,
    
    OnOff,
    
    WhiteTemp,
    
    Dim,
    
    TriState,

    Skye2,

    /// <summary>
    /// The text is "LIGHTHSV", spelled exactly as the member.
    /// </summary>
    LIGHTHSV
  }
}
