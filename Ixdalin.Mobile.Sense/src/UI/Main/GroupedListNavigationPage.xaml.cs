/*
 * Wraps a starting page in a Prism navigation page without adding behaviour.
 */
using Microsoft.Maui.Controls;
using Prism.Controls;

namespace Ixdalin.Mobile.Sense.UI.Main;

public class GroupedListNavigationPage : PrismNavigationPage
{
    public GroupedListNavigationPage(Page page) : base(page)
    {
    }
}
