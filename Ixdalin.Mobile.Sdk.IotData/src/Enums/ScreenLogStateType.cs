/*
 * Outcome states for a screen log entry; each state except Unknown carries the same upper-case
 * text in EnumMember and Description, e.g. NotRun maps to NOT_RUN.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    public enum ScreenLogStateType
    {
        /// <summary>
        /// Unknown has no text and the value 0, so it is what an unset field holds.
        /// </summary>
        Unknown,

        [Description("SUCCESS")]
        [EnumMember(Value = "SUCCESS")]
        Success,

        [Description("NOT_RUN")]
        [EnumMember(Value = "NOT_RUN")]
        NotRun,

        [Description("FAILED")]
        [EnumMember(Value = "FAILED")]
        Failed,

        [Description("SAME_AS_PREVIOUS")]
        [EnumMember(Value = "SAME_AS_PREVIOUS")]
        SameAsPrevious,

        [Description("DO_NOTHING")]
        [EnumMember(Value = "DO_NOTHING")]
        DoNothing
    }
}
