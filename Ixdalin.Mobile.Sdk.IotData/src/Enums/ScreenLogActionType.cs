namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    /// <summary>
    /// Screen log action type
    /// </summary>
    public enum ScreenLogActionType
    {
        /// <summary>
        /// First member, so it is the default for an unset or unrecognised log action type.
        /// </summary>
        Unknown, 

        /// <summary>
        /// Action
        /// </summary>
        Action,

        /// <summary>
        /// Actuator action no op
        /// </summary>
        ActuatorNoOpAction,

        /// <summary>
        /// Actuator action
        /// </summary>
        ActuatorAction,

        /// <summary>
        /// No op
        /// </summary>
        NoOpAction
    }
}
