/*
 * A climate control entry with a target temperature and screen positions for start and stop, which
 * PositionConverter writes as 0, 100 or -1; the fixed control_type lets JsonSubtypes choose this
 * class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    public class ClimateControl: ControlBase
    {
        [JsonProperty("control_type")] public override string ControlType => "climate_control";

        [JsonProperty("start_screen_position")]
        [JsonConverter(typeof(PositionConverter))]
        public ScreenPosition StartScreenPosition { get; set; }

        [JsonProperty("stop_screen_position")]
        [JsonConverter(typeof(PositionConverter))]
        public ScreenPosition StopScreenPosition { get; set; }

        [JsonProperty("temperature")]
        public float Temperature { get; set; }
    }
}
