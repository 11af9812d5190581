/*
 * Code-behind for a setup page that runs its floating-dots animation only while visible, starting
 * it on appearing and stopping it on disappearing.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupDefineRolePage : SetupBasePage
{
	public SetupDefineRolePage()
	{
		// Builds the XAML-declared elements, including FloatingDotsView, which the lifecycle
		// overrides use.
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
