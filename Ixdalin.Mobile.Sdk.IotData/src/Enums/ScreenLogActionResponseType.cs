namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Screen log action response type
    /// </summary>
    public enum ScreenLogActionResponseType
    {
        /// <summary>
        /// Default value when the server sends an action response type not listed here.
        /// </summary>
        Unknown,

        /// <summary>
        /// Automatic control action response
        /// </summary>
        [EnumMember(Value = "AUTOMATIC_CONTROL_ACTION")]
        AutomaticControlAction
    }
}
