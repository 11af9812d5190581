/*
 * Setup page code-behind that hides a cramped Wi-Fi image, animates the dots only while the page
 * is shown, and offers a single skip toolbar item.
 */
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LinkToHomeWiFiPage : SetupBasePage
{
    private const int WifiImageDesiredHeight = 75;

    public LinkToHomeWiFiPage()
    {
        InitializeComponent();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Rounding up keeps an image that lands just below 75 visible, e.g. 74.6 becomes 75. Once
        // hidden, this code never shows it again.
        if (Math.Ceiling(WifiImage.Height) < WifiImageDesiredHeight)
        {
            WifiImage.IsVisible = false;
        }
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
        // Without a SetupBaseViewModel binding context, the existing toolbar items are left
        // unchanged.
        if (this.BindingContext is SetupBaseViewModel viewModel)
        {
            ToolbarItems.Clear();
            ToolbarItems.Add(new ToolbarItem() { Text = viewModel.TxtSkip, Command = viewModel.CommandSkip });
		  }
    }
}
