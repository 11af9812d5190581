/*
 * Code-behind for a content view whose layout comes entirely from its XAML markup.
 */
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class RoleViewCell : ContentView
{
	public RoleViewCell()
	{
		InitializeComponent();
	}
}
