/*
 * Abstract base for controls: JsonSubtypes reads control_type, and "climate_control" is the only
 * value registered here, mapping to ClimateControl.
 */
using Newtonsoft.Json;
using JsonSubTypes;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    [JsonConverter(typeof(JsonSubtypes), "control_type")]
    [JsonSubtypes.KnownSubType(typeof(ClimateControl), "climate_control")]
    public abstract class ControlBase
    {
        [JsonProperty("control_type")]
        public abstract string ControlType { get; }
    }
}
