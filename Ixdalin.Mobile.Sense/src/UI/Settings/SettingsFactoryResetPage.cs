/*
 * Settings page for factory reset that draws a blue gradient background and runs the floating dots
 * animation only while the page is showing.
 */
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.UI.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsFactoryResetPage : GradientContentPage
{
    public SettingsFactoryResetPage()
    {
        // Loads the XAML, which creates FloatingDotsView, so it must run before OnAppearing uses
        // it.
        InitializeComponent();
    }

    public override Color GradientTopColor => SenseColors.GradientBlueTop;
    public override Color GradientBottomColor => SenseColors.GradientBlueBottom;
    
    protected override void OnAppearing()
    {
        base.OnAppearing();
        FloatingDotsView.StartDotsAnimation();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stops the dots animation whenever the page leaves the screen.
        FloatingDotsView.StopDotsAnimation();
    }
}
