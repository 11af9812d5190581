/*
 * Setup page that keeps its floating-dots animation running only while visible, starting it when
 * the page appears and stopping it when it disappears.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiLinkingPage : SetupBasePage
{
    public LinkToHomeWiFiLinkingPage()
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
