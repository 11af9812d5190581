/*
 * Code-behind for a XAML page built on BaseContentPage; its constructor only loads the page's
 * markup.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Walkthrough
{
	public partial class WalkthroughPage : BaseContentPage
	{
		
		public WalkthroughPage()
		{
			InitializeComponent();
		}
	}
}
