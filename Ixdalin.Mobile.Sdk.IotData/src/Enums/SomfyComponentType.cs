/*
 * Kinds of controllable component, numbered implicitly from 0 in listed order.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Enums
{
    public enum SomfyComponentType
    {
        Screen,
        Roof,
        Light,
        Heater,
        Healthbox
    }
}
