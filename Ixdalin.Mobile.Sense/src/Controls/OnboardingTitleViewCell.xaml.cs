/*
 * Code-behind for a content view; construction loads its XAML-defined children and bindings.
 */
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class OnboardingTitleViewCell : ContentView
{
	public OnboardingTitleViewCell()
	{
		InitializeComponent();
	}
}
