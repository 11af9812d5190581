/*
 * Code-behind whose constructor builds this content view's XAML-declared layout before first use.
 */
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class OnboardingSubtitleViewCell : ContentView
{
	public OnboardingSubtitleViewCell()
	{
		InitializeComponent();
	}
}
