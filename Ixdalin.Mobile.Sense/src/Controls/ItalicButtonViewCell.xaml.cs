/*
 * Code-behind for a reusable content view; its constructor loads the paired XAML markup.
 */
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class ItalicButtonViewCell : ContentView
{
	public ItalicButtonViewCell()
	{
		InitializeComponent();
	}
}
