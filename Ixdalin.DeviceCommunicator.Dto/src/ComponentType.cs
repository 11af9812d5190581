/*
 * Plain enums for component kinds, protocols, per-kind command types, roof actions and screen
 * direction and state. Every ComponentType kind except Gateway has a matching command enum. None
 * carries serialization attributes.
 */
namespace Ixdalin.DeviceCommunicator.Dto
{
    /// <summary>
    /// Kind of component; its name is the ComponentType text of commands and statuses.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// Values follow declaration order from zero, Gateway 0 to Healthbox 5, so reordering
        /// changes any stored number.
        /// </summary>
        Gateway,
        Roof,
        Screen,
        Light,
        Heater,
        Healthbox
    }

    /// <summary>
    /// Protocol a component is reached through.
    /// </summary>
    public enum ProtocolType
    {
        Io,
        Ixdalin
    }

    /// <summary>
    /// Identify is 3 here, 4 in ScreenCommandType, 5 in LightCommandType and 2 in
    /// HeaterCommandType, so numbers can't be compared across these enums.
    /// </summary>
    public enum RoofCommandType
    {
        Move,
        Stop,
        Lock,
        Identify,
        RainSensor,
        ClearError,
        Emulator
    }

    public enum ScreenCommandType
    {
        Move,
        Stop,
        Position,
        Lock,
        Identify,
        MyButton,
        SetMyButton
    }

    public enum LightCommandType
    {
        Switch,
        Dim,
        Rgb,
        Hsv,
        Temperature,
        Identify
    }

    public enum HeaterCommandType
    {
        Switch,
        Dim,
        Identify
    }

    public enum HealthboxCommandType
    {
        Boost,
        MultiBoost
    }

    public enum RoofAction
    {
        Open,
        Close,
        Up,
        Down,
        MoveTo,
        Rotate,
        Slide,
        ActionToggle
    }

    public enum ScreenDirection
    {
        Up,
        Down
    }

    public enum ScreenState
    {
        Idle,
        Opening,
        Closing,
        Open,
        Close,
        Stopped
    }
}
