/*
 * Setup page that animates its floating dots while it is on screen.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiLinkingSuccessfulPage : SetupBasePage
{
    public LinkToHomeWiFiLinkingSuccessfulPage()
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
        // Stopping here pairs with the start in OnAppearing, so the animation does not keep
        // running off screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
