/*
 * Backs a XAML-defined ContentView whose markup is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SetupRangeSliderViewCell : ContentView {

		/// <summary>
		/// InitializeComponent builds the child views declared in the paired XAML markup.
		/// </summary>
		public SetupRangeSliderViewCell() => InitializeComponent();
	}
}
