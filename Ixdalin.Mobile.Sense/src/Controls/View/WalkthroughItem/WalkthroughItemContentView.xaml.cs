/*
 * Code-behind for a XAML content view; its constructor just loads the paired markup.
 */
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Converters;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.Controls.View.WalkthroughItem;

public partial class WalkthroughItemContentView : ContentView
{
	public WalkthroughItemContentView()
	{
		InitializeComponent();
	}
}
