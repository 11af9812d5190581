/*
 * Shows a popup with a list of dashboard dropdown cells and animates it open and closed. The
 * constructor binds the cells, rotates the arrow and subscribes to Opened. On opening, the
 * container's margin is cleared, the arrow and view are shown and the items fade in. The close
 * click hides the arrow, fades the items out, hides the view, unsubscribes from Opened and then
 * calls the caller's close callback.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Ixdalin.Mobile.Sense.Models.CellModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public partial class DashboardDropdownDialog: Popup
{
    private const int CellHeight = 44;
    private Action _onClose;
    private int _cellsCount;
    private double _safeAreaTopInset;

    public DashboardDropdownDialog(IEnumerable<DashboardDropdownCell> dropdownCells, Action onClose)
    {
        InitializeComponent();
        DropdownArrow.RotateTo(45, 100);
        _cellsCount = dropdownCells.Count();
        DropdownItems.ItemsSource = dropdownCells;
        _onClose = onClose; 
        // The close handler detaches this subscription before it invokes the callback.
        this.Opened += DashboardDropdownDialog_Opened;
    }

    private async void DashboardDropdownDialog_Opened(object sender, CommunityToolkit.Maui.Core.PopupOpenedEventArgs e)
    {
        DropdownContainer.Margin = new Thickness(0);
        DropdownArrow.IsVisible = true;
        DropdownView.IsVisible = true;

        // The handler returns only after the 250 ms fade to full opacity finishes.
        await Task.WhenAll(
            DropdownItems.FadeTo(1, 250)
            );
    }

    private async void CloseDropdownView_Clicked(object sender, EventArgs e)
    {
        DropdownArrow.IsVisible = false;

        await Task.WhenAll(
            DropdownItems.FadeTo(0, 10),
            DropdownItems.FadeTo(0, 250)
            );
       
        // The view is hidden only after both fades finish, so the fade-out stays visible.
        DropdownView.IsVisible = false;
        this.Opened -= DashboardDropdownDialog_Opened;
        // If onClose was passed as null, nothing is called here.
        _onClose?.Invoke();
    }

}
