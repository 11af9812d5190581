/*
 * Setup page that starts the floating dots animation each time the page appears and stops it when
 * the page disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupStartSearchPage : SetupBasePage
{
	public SetupStartSearchPage()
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

        // Stopping here keeps the animation from running while the page is hidden; the next
        // appearance restarts it.
        FloatingDotsView.StopDotsAnimation();
    }
}
