/*
 * ViewCell code-behind whose constructor loads its XAML layout, compiled at build time.
 */
namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListErrorViewCell : ViewCell
{
	public GroupedListErrorViewCell()
	{
		InitializeComponent();
    }
}
