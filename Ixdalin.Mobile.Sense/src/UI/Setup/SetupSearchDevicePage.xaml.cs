using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Represents the search device view.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupSearchDevicePage : SetupBasePage
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="SetupSearchDevicePage" /> class.
    /// </summary>
    public SetupSearchDevicePage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Called when the content page appears.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Started on each appearance, so coming back to this page resumes the dots stopped in
        // OnDisappearing.
        FloatingDotsView.StartDotsAnimation();
    }

    /// <summary>
    /// Called when the content page is about to disappear.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stopped on every disappearance so the dots do not keep animating while another page
        // covers this one.
        FloatingDotsView.StopDotsAnimation();
    }
}
