/*
 * A MAUI content view whose Destroy, from Prism's IDestructible, detaches the SettingsItems list
 * from its data.
 */
using Microsoft.Maui.Controls;
using Prism.Navigation;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class GroupedListContentView : ContentView, IDestructible
{
    public GroupedListContentView()
    {
        InitializeComponent();
    }

    public void Destroy()
    {
        // Setting the source to null drops the list's reference to its items.
        SettingsItems.ItemsSource = null;
    }
}
