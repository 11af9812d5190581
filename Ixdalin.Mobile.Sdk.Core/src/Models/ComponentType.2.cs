/*
 * Component kinds serialized by name, each annotated with the subtypes listed as valid for it and
 * one default subtype. Every member lists Unknown as valid, and each default is among its own
 * member's valid list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum ComponentType
  {
    /// <summary>
    /// ValidComponentSubType appears several times on one member, which compiles only because that
    /// attribute type permits multiple use.
    /// </summary>
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [DefaultComponentSubType(ComponentSubType.Unknown)]
    Unknown,
    
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [DefaultComponentSubType(ComponentSubType.Unknown)]
    Valve,
    
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.Sense)]
    [DefaultComponentSubType(ComponentSubType.Sense)]
    Sensor,
    
    /// <summary>
    /// Light has the widest list, six subtypes, with White as default; both Rgb and LIGHTHSV are
    /// allowed.
    /// </summary>
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.White)]
    [ValidComponentSubType(ComponentSubType.Rgb)]
    [ValidComponentSubType(ComponentSubType.OnOff)]
    [ValidComponentSubType(ComponentSubType.WhiteTemp)]
    [ValidComponentSubType(ComponentSubType.LIGHTHSV)]
    [DefaultComponentSubType(ComponentSubType.White)]
    Light,
    
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.Skye)]
    [ValidComponentSubType(ComponentSubType.Camargue)]
    [ValidComponentSubType(ComponentSubType.Tilt)]
    [ValidComponentSubType(ComponentSubType.Skye2)]
    [DefaultComponentSubType(ComponentSubType.Skye)]
    Roof,
    
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.Dim)]
    [ValidComponentSubType(ComponentSubType.OnOff)]
    [ValidComponentSubType(ComponentSubType.TriState)]
    [DefaultComponentSubType(ComponentSubType.OnOff)]
    Heater,
    
    /// <summary>
    /// Horizontal is listed before Vertical, yet the default is Vertical, set by its own separate
    /// attribute rather than by list position.
    /// </summary>
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.Horizontal)]
    [ValidComponentSubType(ComponentSubType.Vertical)]
    [DefaultComponentSubType(ComponentSubType.Vertical)]
    Screen,
    
    [ValidComponentSubType(ComponentSubType.Unknown)]
    [ValidComponentSubType(ComponentSubType.Waves)]
    [DefaultComponentSubType(ComponentSubType.Waves)]
    Fan
  }
}
