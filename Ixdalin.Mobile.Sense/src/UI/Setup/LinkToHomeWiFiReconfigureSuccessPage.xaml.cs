/*
 * Setup page whose floating dots animate only while it is visible, starting when it appears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiReconfigureSuccessPage : SetupBasePage
{
    public LinkToHomeWiFiReconfigureSuccessPage()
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
        // Stopping here keeps the animation from running after the page leaves the screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
