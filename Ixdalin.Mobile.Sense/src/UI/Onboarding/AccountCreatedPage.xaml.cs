/*
 * Onboarding page loaded from XAML that ignores hardware back presses.
 */
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Onboarding;

public partial class AccountCreatedPage : WhiteNavigationContentPage
{
	public AccountCreatedPage()
	{
		InitializeComponent();
	}
	
	protected override bool OnBackButtonPressed()
	{
		// True marks the press handled, so back never pops this page.
		return true;
	}
	
}
