/*
 * Setup page that animates its floating dots only while it is on screen, starting them when it
 * appears and stopping them when it disappears.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    public partial class SetupSelectDevicePage : SetupBasePage
    {
        public SetupSelectDevicePage()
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
            // Stopping here keeps the dots from animating off screen, and each later appearance
            // starts them again.
            FloatingDotsView.StopDotsAnimation();
        }
    }
}
