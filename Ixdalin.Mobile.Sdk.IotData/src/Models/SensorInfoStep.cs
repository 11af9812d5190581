/*
 * One band of a sensor scale: optional lower and upper margins, a label and an optional
 * SensorColorType.
 */
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class SensorInfoStep
    {
        public float? LowerMargin { get; set; }
        public float? UpperMargin { get; set; }
        public string Label { get; set; }
        public SensorColorType? ColorType { get; set; }
    }
}
