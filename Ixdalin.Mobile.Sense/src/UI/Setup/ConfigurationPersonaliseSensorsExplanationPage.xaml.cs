namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Configuration personalise sensors explanation page.
/// </summary>
public partial class ConfigurationPersonaliseSensorsExplanationPage : SetupBasePage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationPersonaliseSensorsExplanationPage"/> class.
    /// </summary>
    public ConfigurationPersonaliseSensorsExplanationPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs on every return to the page, restarting the dots stopped on disappearing.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        
        //Start dots animation
        FloatingDotsView.StartDotsAnimation();
    }

    /// <summary>
    /// Stops the dots each time the page is hidden, so they animate only while it is visible.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        
        //Stop dots animation
        FloatingDotsView.StopDotsAnimation();
    }
}
