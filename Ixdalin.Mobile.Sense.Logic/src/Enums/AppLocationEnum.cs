/*
 * Names which app screen is active; IConnectionListener takes Unknown as its default.
 */
namespace Ixdalin.Mobile.Sense.Logic.Enums;

public enum AppLocationEnum
{
    Unknown,
    Dashboard,
    Settings
}
