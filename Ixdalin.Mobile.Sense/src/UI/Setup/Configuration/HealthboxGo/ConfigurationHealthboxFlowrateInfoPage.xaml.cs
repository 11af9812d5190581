/*
 * Setup info page whose floating-dots animation runs only while the page is on screen.
 */
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.HealthboxGo;

public partial class ConfigurationHealthboxFlowrateInfoPage : SetupBasePage
{
    public ConfigurationHealthboxFlowrateInfoPage()
    {
        this.InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        this.FloatingDotsView.StartDotsAnimation();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Stopping here pairs with the start in OnAppearing, so the animation does not keep
        // running once the page is hidden.
        this.FloatingDotsView.StopDotsAnimation();
    }
}
