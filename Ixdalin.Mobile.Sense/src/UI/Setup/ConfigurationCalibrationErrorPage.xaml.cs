/*
 * Page code-behind that starts the floating-dots animation when the page appears and stops it when
 * the page disappears.
 */
using Ixdalin.Mobile.Sense.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class ConfigurationCalibrationErrorPage
{
    public ConfigurationCalibrationErrorPage()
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
        // Stopping here keeps the animation from running while the page is hidden.
        FloatingDotsView.StopDotsAnimation();
    }
}
