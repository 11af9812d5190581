/*
 * Code-behind for a content view whose layout is built from compiled XAML when constructed.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
namespace Ixdalin.Mobile.Sense.Controls;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class SetupWifiViewCell : ContentView
{
	public SetupWifiViewCell ()
	{
		// Named XAML elements stay null until this runs.
		InitializeComponent ();
	}
}
