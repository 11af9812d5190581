/*
 * Code-behind for a content view that builds its layout from XAML on construction.
 */
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class OnboardingEntryDescriptionViewCell : ContentView
{
	public OnboardingEntryDescriptionViewCell()
	{
		InitializeComponent();
	}
}
