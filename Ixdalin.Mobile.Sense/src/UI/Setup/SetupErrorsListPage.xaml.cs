/*
 * Runs a floating-dots animation only while this setup page is on screen, starting it after the
 * base appearing logic and stopping it after the base disappearing logic.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class SetupErrorsListPage : global::Ixdalin.Mobile.Sense.UI.Setup.SetupBasePage
    {

        public SetupErrorsListPage()
        {
            // Builds the page from its XAML, including the FloatingDotsView instance that both
            // lifecycle handlers use.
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
            FloatingDotsView.StopDotsAnimation();
        }
    }
}
