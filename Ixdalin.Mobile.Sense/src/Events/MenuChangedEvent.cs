using Prism.Events;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Events;

/// <summary>
/// Should be used to send information about the active menu item
/// </summary>
public class MenuChangedEvent : PubSubEvent<MenuItemEnum?>
{
    /// <summary>
    /// The payload is nullable, so subscribers must handle a null meaning no active item.
    /// </summary>
    public MenuChangedEvent()
    {
    }
}
