namespace Ixdalin.Mobile.Sense.Models.Enums;

/// <summary>
/// The items of the side menu.
/// </summary>
public enum MenuItemEnum
{
    Home,
    Settings,
    Support,
    StartSetup,
    ResumeSetup,
    StopSetup,
}
