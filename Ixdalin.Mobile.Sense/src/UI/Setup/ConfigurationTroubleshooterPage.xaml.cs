/*
 * Setup page that starts its floating dots view's animation each time the page appears and stops
 * it when the page disappears.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationTroubleshooterPage : SetupBasePage
{
    public ConfigurationTroubleshooterPage()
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

        // Pairs with the start call in OnAppearing, so the animation does not keep running after
        // the page leaves view.
        FloatingDotsView.StopDotsAnimation();
    }
}
