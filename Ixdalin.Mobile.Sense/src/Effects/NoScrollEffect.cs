/*
 * Switches scrolling off on a ListView or ScrollView through the attached IsScrollingAllowed
 * property. Changing it to false adds a marker effect of the matching nested subclass, and
 * changing it back to true removes that marker; other view types are ignored.
 */
using System.Linq;

namespace Ixdalin.Mobile.Sense.Effects;

/// <summary>
/// To easily disable scrolling in any view
/// </summary>
internal class NoScrollEffect : RoutingEffect
{
    /// <summary>
    /// Defaults to true, and the change callback runs only when the value actually changes, so a
    /// view left at the default never gets an effect.
    /// </summary>
    public static readonly BindableProperty IsScrollingAllowedProperty =
        BindableProperty.CreateAttached("IsScrollingAllowed", typeof(bool), typeof(NoScrollEffect), true,
            propertyChanged: OnIsScrollingAllowedChanged);

    public static bool GetIsScrollingAllowed(BindableObject view)
    {
        return (bool)view.GetValue(IsScrollingAllowedProperty);
    }

    public static void SetIsScrollingAllowed(BindableObject view, bool value)
    {
        view.SetValue(IsScrollingAllowedProperty, value);
    }

    private static void OnIsScrollingAllowedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Attached to a non-View bindable, the property stores its value but has no effect.
        if (bindable is not View view)
            return;

        bool isScrollingAllowed = (bool)newValue;

        if (!isScrollingAllowed)
        {
            if (view is ListView)
            {
                // Each change to false adds one new marker instance.
                view.Effects.Add(new ListViewNoScrollEffect());
            }
            else if (view is ScrollView)
            {
                view.Effects.Add(new ScrollViewNoScrollEffect());
            }
        }
        else
        {
            Effect? effectToRemove = null;

            if (view is ListView)
            {
                // Only the first matching marker is removed on each change back to true.
                effectToRemove = view.Effects.FirstOrDefault(e => e is ListViewNoScrollEffect);
            }
            else if (view is ScrollView)
            {
                effectToRemove = view.Effects.FirstOrDefault(e => e is ScrollViewNoScrollEffect);
            }

            if (effectToRemove != null)
            {
                view.Effects.Remove(effectToRemove);
            }
        }
    }

    /// <summary>
    /// These empty subclasses act as type markers that the removal step finds with a type check.
    /// </summary>
    public class ListViewNoScrollEffect : NoScrollEffect
    {
    }

    public class ScrollViewNoScrollEffect : NoScrollEffect
    {
    }
}
