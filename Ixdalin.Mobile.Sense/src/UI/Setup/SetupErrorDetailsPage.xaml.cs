/*
 * Setup page whose floating dots animation runs only while the page is on screen, starting when it
 * appears and stopping when it disappears.
 */
using Ixdalin.Mobile.Sense.Controls;
using Ixdalin.Mobile.Sense.Constants;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupErrorDetailsPage : SetupBasePage
{
	public SetupErrorDetailsPage()
	{
		InitializeComponent();
	}

    #region Lifecycle
    protected override void OnAppearing()
    {
        base.OnAppearing();

        FloatingDotsView.StartDotsAnimation();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Stopping here keeps the dots from animating after the page has left view.
        FloatingDotsView.StopDotsAnimation();
    }
    #endregion
}
