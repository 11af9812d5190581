/*
 * Runs the floating dots animation only while this setup page is shown, starting it when the page
 * appears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationCalibrationPage : SetupBasePage
{
    public ConfigurationCalibrationPage()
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
        // Stopping it here keeps the animation from running after the page leaves the screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
