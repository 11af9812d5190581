/*
 * ViewCell whose constructor only loads its build-compiled XAML layout, adding no other behaviour.
 */
namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GroupedListGroupFooterViewCell : ViewCell
{
	public GroupedListGroupFooterViewCell()
	{
		InitializeComponent();
	}
}
