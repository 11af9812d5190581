/*
 * Setup page that runs the floating-dots animation only while visible, starting it each time the
 * page appears and stopping it when it disappears.
 */
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiReconfigureStepsPage : SetupBasePage
{
    public LinkToHomeWiFiReconfigureStepsPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        
        // Start animation
        FloatingDotsView.StartDotsAnimation();
    }

    /// <summary>
    /// Stops the animation started in OnAppearing, so it does not keep running after navigating
    /// away.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Stop animation
        FloatingDotsView.StopDotsAnimation();
    }
}
