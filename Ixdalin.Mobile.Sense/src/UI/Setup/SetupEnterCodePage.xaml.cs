/*
 * Setup page whose floating dots animate only while it is shown, starting when it appears and
 * stopping when it disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupEnterCodePage : SetupBasePage
{
    public SetupEnterCodePage()
    {
        // Creates the XAML controls, so FloatingDotsView exists before OnAppearing uses it.
        this.InitializeComponent();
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
