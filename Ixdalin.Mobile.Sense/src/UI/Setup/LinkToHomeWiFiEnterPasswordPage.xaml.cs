
/*
 * Code-behind for a setup page that runs the floating-dots animation only while the page is on
 * screen, and gives the toolbar a single skip button taken from the view model.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkToHomeWiFiEnterPasswordPage : SetupBasePage
    {
        public LinkToHomeWiFiEnterPasswordPage()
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

            FloatingDotsView.StopDotsAnimation();
        }

        protected override void UpdateToolbarItems()
        {
            // If the binding context is not a SetupBaseViewModel, the existing toolbar items are
            // left untouched.
            if (BindingContext is SetupBaseViewModel viewModel)
            {
                // Clearing first keeps repeated calls from stacking duplicate skip buttons.
                ToolbarItems.Clear();

                ToolbarItems.Add(new ToolbarItem
                {
                    Text = viewModel.TxtSkip,
                    Command = viewModel.CommandSkip
                });
            }
        }
    }
}
