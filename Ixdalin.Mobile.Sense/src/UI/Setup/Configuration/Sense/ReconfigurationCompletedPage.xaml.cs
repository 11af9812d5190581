/*
 * Setup page that runs the floating-dots animation only while visible, starting it when the page
 * appears.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.Sense;

public partial class ReconfigurationCompletedPage : SetupBasePage
{
    public ReconfigurationCompletedPage()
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
        // Stopped on leaving so the animation does not keep running off-screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
