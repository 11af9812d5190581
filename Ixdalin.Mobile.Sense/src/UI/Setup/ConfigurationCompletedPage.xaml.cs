/*
 * Setup page whose floating dots animation runs only while the page is on screen.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationCompletedPage : SetupBasePage
{
    public ConfigurationCompletedPage()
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
        // Pairs with the start in OnAppearing, so the animation stops whenever the page leaves
        // view.
        FloatingDotsView.StopDotsAnimation();
    }
}
