/*
 * Setup page that runs its floating-dots animation only while on screen, starting it when the page
 * appears and stopping it when it disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class LinkToHomeWiFiAddDeviceFailedPage : SetupBasePage
{
    public LinkToHomeWiFiAddDeviceFailedPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        FloatingDotsView.StartDotsAnimation();
    }

    /// <inheritdoc />
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stopping here keeps the animation from running after the page leaves view.
        FloatingDotsView.StopDotsAnimation();
    }
}
