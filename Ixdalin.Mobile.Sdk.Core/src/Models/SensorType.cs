/*
 * Sensor measurement types with two text forms per member: the EnumMember value, which
 * StringEnumConverter uses for JSON, and a Description text; the two often differ.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum SensorType
  {
    [EnumMember(Value = "unknown")]
    [Description("unknown")]
    Unknown,
    [EnumMember(Value = "airflow")]
    [Description("airflow")]
    Airflow,
    [EnumMember(Value = "flowrate")]
    [Description("flowrate")]
    FlowRate,
    [EnumMember(Value = "temparature")]
    [Description("temp")]
    Temperature,
    /// <summary>
    /// H2o is written as "rh" in both JSON and Description, not as its member name.
    /// </summary>
    [EnumMember(Value = "rh")]
    [Description("rh")]
    H2o,
    [EnumMember(Value = "co2")]
    [Description("co2")]
    Co2,
    [EnumMember(Value = "voc")]
    [Description("voc")]
    Voc,
    /// <summary>
    /// For dust members the JSON keeps the dustMass prefix while the Description uses pm;
    /// DustMass2_5 is "dustMass2_5" in JSON versus "pm2_5".
    /// </summary>
    [EnumMember(Value = "dustMass10")]
    [Description("pm10")]
    DustMass10,
    [EnumMember(Value = "dustMass1_0")]
    [Description("pm1_0")]
    DustMass1_0,
    [EnumMember(Value = "dustMass2_5")]
    [Description("pm2_5")]
    DustMass2_5,
    [EnumMember(Value = "dustMass4_0")]
    [Description("pm4_0")]
    DustMass4_0,
    /// <summary>
    /// Lux is "lux" in JSON but "light" as Description; Noise maps to "sound" in both.
    /// </summary>
    [EnumMember(Value = "lux")]
    [Description("light")]
    Lux,
    [EnumMember(Value = "sound")]
    [Description("sound")]
    Noise,
    [EnumMember(Value = "comfortIndex")]
    [Description("comfort")]
    ComfortIndex,
    [EnumMember(Value = "pollution")]
    [Description("pollution")]
    Pollution,
    [EnumMember(Value = "zoneAqi")]
    [Description("zoneaqi")]
    ZoneAqi,
    [EnumMember(Value = "pressure")]
    [Description("press")]
    Pressure,
    [EnumMember(Value = "homeOccupancy")]
    [Description("homeoccupancy")]
    HomeOccupancy
  }
}
