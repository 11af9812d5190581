/*
 * A list view cell whose layout comes from compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListEntryViewCell : ViewCell
{
	public GroupedListEntryViewCell()
	{
		// Loads the controls declared in the XAML.
		InitializeComponent();
	}
}
