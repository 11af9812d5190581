
/*
 * Setup page whose floating-dots animation starts when the page appears and stops when it
 * disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupDeviceNotFoundPage : SetupBasePage
{
    public SetupDeviceNotFoundPage()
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

        // Pairs with the start call in OnAppearing so the animation does not keep running once the
        // page is off screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
