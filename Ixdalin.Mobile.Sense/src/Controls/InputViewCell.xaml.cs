/*
 * Backs a compiled-XAML ContentView whose constructor only loads its markup.
 */
using Ixdalin.Mobile.Sense.Constants;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class InputViewCell : ContentView
{
	public InputViewCell()
	{
		// Named elements from the markup exist only after this call.
		InitializeComponent();
	}
}
