/*
 * Connection protocols as strings: IO is written "IoHomeControl" and RTS "RadioTechnologySomfy"
 * through EnumMember; the rest keep their member names.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models;

[JsonConverter(typeof(StringEnumConverter))]
public enum ConnectionProtocolTypeEnum
{
  Unknown,
  [EnumMember(Value = "IoHomeControl")]
  [Description("IoHomeControl")]
  IO,
  [EnumMember(Value = "RadioTechnologySomfy")]
  [Description("RadioTechnologySomfy")]
  RTS,
  Ixdalin,
  IotData,
  REMOTE,
  Cloud,
  Local,
  WifiRestLocal
}
