/*
 * Setup page whose floating dots animate only while the page is visible, starting when it appears
 * and stopping when it disappears.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LinkToHomeWiFiAddDeviceStatusPage : SetupBasePage
{
    public LinkToHomeWiFiAddDeviceStatusPage()
    {
        // Builds the XAML and assigns FloatingDotsView, which both lifecycle overrides below rely
        // on.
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
