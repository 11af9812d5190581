/*
 * Setup page that runs the floating dots animation only while it is visible, starting it when the
 * page appears and stopping it when it disappears.
 */
using Ixdalin.Mobile.Sense.UI.Setup;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationCountrySelectionPage : SetupBasePage
    {
        public ConfigurationCountrySelectionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FloatingDotsView.StartDotsAnimation();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping here pairs with the start in OnAppearing, so the animation does not keep
            // running while the page is hidden.
            FloatingDotsView.StopDotsAnimation();
        }
    }
}
