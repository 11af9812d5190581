/*
 * Setup page that starts the floating dots animation when it is shown and stops it when it is
 * hidden.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationChooseZoneIconPage : SetupBasePage
{
    public ConfigurationChooseZoneIconPage()
    {
        // Builds the controls declared in XAML, including FloatingDotsView, which the appearing
        // and disappearing overrides use.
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
