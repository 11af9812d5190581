/*
 * A setup page that runs the floating-dots animation only while it is on screen and, when its view
 * model asks, swaps the toolbar for a single relink action.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiLinkingStatusPage : SetupBasePage
{
    public LinkToHomeWiFiLinkingStatusPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        FloatingDotsView.StartDotsAnimation();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Paired with the start in OnAppearing, so the animation does not keep running while the
        // page is hidden.
        FloatingDotsView.StopDotsAnimation();
    }

    protected override void UpdateToolbarItems()
    {

        // When the flag is false or the binding context is another type, existing toolbar items
        // are left as they are.
        if (BindingContext is LinkToHomeWiFiLinkingStatusViewModel viewModel && viewModel.ShowRelinkButton)
        {
            // Clearing first keeps repeated calls from stacking duplicate relink buttons.
            ToolbarItems.Clear();

            ToolbarItems.Add(new ToolbarItem
            {
                Text = viewModel.TxtRelink,
                Command = viewModel.CommandRelink,
            });
        }
    }
}
