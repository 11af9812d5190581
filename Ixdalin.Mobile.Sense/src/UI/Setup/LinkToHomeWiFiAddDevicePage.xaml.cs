/*
 * Setup page that plays the floating dots animation only while visible, starting it when shown and
 * stopping it when hidden.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    public partial class LinkToHomeWiFiAddDevicePage : SetupBasePage 
    {
        public LinkToHomeWiFiAddDevicePage()
        {
            // Creates the XAML-declared elements, including FloatingDotsView used below.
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

            // Stop animation
            FloatingDotsView.StopDotsAnimation();
        }
    }
}
