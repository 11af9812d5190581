/*
 * Setup page that starts its floating-dots animation each time it appears and stops it on
 * disappearing.
 */
using CommunityToolkit.Maui.Behaviors;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConfigurationChooseBuildingTypePage
{

	public ConfigurationChooseBuildingTypePage()
	{
		// Builds the XAML-declared elements, including FloatingDotsView, which the lifecycle
		// handlers below use.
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
		// Matches the start in OnAppearing, so the animation does not keep running while the page
		// is off screen.
		FloatingDotsView.StopDotsAnimation();
	}
}
