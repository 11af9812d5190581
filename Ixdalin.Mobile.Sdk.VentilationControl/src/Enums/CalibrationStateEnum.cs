using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CalibrationStateEnum
    {
        /// <summary>
        /// Zero is kept for a missing or unparsed state; the explicit numbers 1 to 9 fix the order
        /// regardless of where members are placed.
        /// </summary>
        Unknown = 0,

        [Description("Uninitialized")]
        [JsonProperty("Uninitialized")]
        Uninitialized = 1,

        /// <summary>
        /// The Description text holds spaces and a percent sign, so any lookup by description must
        /// match it exactly, case included.
        /// </summary>
        [Description("Start automatic calibration")]
        [JsonProperty("Start automatic calibration")]
        [EnumMember(Value = "Start automatic calibration")]
        StartAutomaticCalibration = 2,

        [Description("Calibrating")]
        [JsonProperty("Calibrating")]
        Calibrating = 3,

        [Description("Set fan pwm to 100%")]
        [JsonProperty("Set fan pwm to 100%")]
        [EnumMember(Value = "Set fan pwm to 100%")]
        SetFanPwmToOneHundred = 4,

        [Description("Measuring")]
        [JsonProperty("Measuring")]
        Measuring = 5,

        [Description("Calculate C Value")]
        [JsonProperty("Calculate C Value")]
        [EnumMember(Value = "Calculate C Value")]
        CalculateCValue = 6,

        [Description("Calibration done")]
        [JsonProperty("Calibration done")]
        [EnumMember(Value = "Calibration done")]
        Completed = 7,

        [Description("Error")]
        [JsonProperty("Error")]
        Errored = 8,

        /// <summary>
        /// StabilizeFan is numbered after Completed, so numeric comparisons on progress do not follow the
        /// calibration order.
        /// </summary>
        [Description("Stabilize fan")]
        [JsonProperty("Stabilize fan")]
        [EnumMember(Value = "Stabilize fan")]
        StabilizeFan = 9,

        /// <summary>
        /// A completed calibration that reached the requested flow rate.
        /// </summary>
        Success = Completed,

        /// <summary>
        /// Set by the app when the calibration could not reach the requested flow rate; the unit
        /// never reports it.
        /// </summary>
        Failed = 10
    }
}
