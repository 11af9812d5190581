/*
 * Builds the onboarding page from its compiled XAML and sets its navigation chrome: iOS content
 * stays inside the safe area, and pages pushed from here show an untitled back button.
 */
using Ixdalin.Mobile.Core.Ui.Converters;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Utils;
using Serilog;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : WhiteNavigationContentPage
    {
        public OnboardingPage()
        {
            InitializeComponent();

            // This is an iOS platform-specific setting, so other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);
            Microsoft.Maui.Controls.NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

    }
}
