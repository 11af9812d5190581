/*
 * Kinds of component button, with group values such as AllLights alongside single ones such as
 * RgbLight.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.Enums;

public enum ComponentButtonTypeEnum
{
    AllLights,
    WhiteLights,
    RgbLights,
    WhiteLight,
    RgbLight,
    AllRoofs,
    Roof,
    FullRoom,
    Screen,
    AllHeaters,
    Heater
}
