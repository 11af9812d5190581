/*
 * Shows a setup page whose floating dots animation starts each time the page appears and stops
 * when it disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationFlowratePage : SetupBasePage
{
	public ConfigurationFlowratePage()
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

		FloatingDotsView.StopDotsAnimation();
	}
}
