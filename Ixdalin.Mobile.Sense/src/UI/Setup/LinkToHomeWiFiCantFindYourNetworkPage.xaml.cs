/*
 * Setup page that runs its floating dots animation only while the page is on screen, starting it
 * on appearing and stopping it on disappearing.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiCantFindYourNetworkPage : SetupBasePage
{
    public LinkToHomeWiFiCantFindYourNetworkPage()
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
        FloatingDotsView.StopDotsAnimation();
    }
}
