/*
 * A BaseContentPage whose constructor only loads its compiled XAML markup, with no further logic.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SupportFaqListPage : BaseContentPage
{
	public SupportFaqListPage()
	{
		InitializeComponent();
	}
}
