/*
 * Makes the first entry cell in the page's settings list editable while the page is on screen, and
 * read-only once it leaves. Both lifecycle overrides call one lookup with the opposite flag. The
 * lookup walks from GroupedListView to a "RootView" stack layout, then to a "SettingsItems" list
 * view, and casts that list's items source. If any step yields null or another collection type,
 * the cell is left unchanged.
 */
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings;

public partial class SettingsSenseInstallationDetailsPage : ModalContentPage
{
    /// <summary>
    /// Holds the last cell the lookup found. If a later lookup fails, it keeps its old value.
    /// </summary>
    private GroupedListEntryCell _deviceNameEntry;

    public SettingsSenseInstallationDetailsPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        SearchForDeviceNameEntryAndSetReadOnly(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        SearchForDeviceNameEntryAndSetReadOnly(true);
    }

    private void SearchForDeviceNameEntryAndSetReadOnly(bool isReadOnly)
    {
        if (GroupedListView != null)
        {
            var rootView = GroupedListView.FindByName<StackLayout>("RootView");

            if (rootView != null)
            {
                var settingsItems = rootView.FindByName<ListView>("SettingsItems");

                if (settingsItems != null && settingsItems.ItemsSource != null)
                {
                    var observableCollectionItems = settingsItems.ItemsSource as CustomIxdalinObservableCollection<BaseCell>;

                    if (observableCollectionItems != null)
                    {
                        // Only the first GroupedListEntryCell in the collection is changed. Any
                        // later entry cells keep their current read-only state.
                        var deviceNameEntry = observableCollectionItems.FirstOrDefault(x => x is GroupedListEntryCell);

                        if (deviceNameEntry != null)
                        {
                            var deviceNameEntryEntryCell = deviceNameEntry as GroupedListEntryCell;

                            if (deviceNameEntryEntryCell != null)
                            {
                                _deviceNameEntry = deviceNameEntryEntryCell;
                                _deviceNameEntry.IsReadOnly = isReadOnly;
                            }
                        }
                    }
                }
            }
        }
    }
}
