/*
 * JSON model of two heap figures, the average and the maximum current heap, each a UnitValue.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class SpHeapInfo
    {
        [JsonProperty("average_current_heap")]
        public UnitValue AverageCurrentHeap { get; set; }

        [JsonProperty("max_current_heap")]
        public UnitValue MaxCurrentHeap { get; set; }
    }
}
