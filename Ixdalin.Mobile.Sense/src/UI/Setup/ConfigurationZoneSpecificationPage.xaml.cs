/*
 * Code-behind for a setup page that builds its compiled XAML layout and runs the floating-dots
 * animation only while the page is on screen.
 */
using Ixdalin.Mobile.Sense.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConfigurationZoneSpecificationPage : SetupBasePage
{
    /// <summary>
    /// Creates a new <see cref="ConfigurationZoneSpecificationPage"/>.
    /// </summary>
    public ConfigurationZoneSpecificationPage()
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
        // Pairs with the start in OnAppearing, so the animation stops whenever the page leaves
        // view.
        FloatingDotsView.StopDotsAnimation();
    }
}
