/*
 * A page whose constructor only builds the controls declared in its build-time-compiled XAML,
 * adding no behaviour to BaseContentPage.
 */
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.UI.Support;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SupportFaqDetailPage : BaseContentPage
{
	public SupportFaqDetailPage()
	{
		InitializeComponent();
	}
}
