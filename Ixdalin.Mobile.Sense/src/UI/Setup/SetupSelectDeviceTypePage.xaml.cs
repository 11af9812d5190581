using Ixdalin.Mobile.Core.Logic;
using Ixdalin.Mobile.Sense.Logic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Represents a page for selecting a device type during the setup process.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupSelectDeviceTypePage : SetupBasePage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SetupSelectDeviceTypePage"/> class.
    /// </summary>
    public SetupSelectDeviceTypePage()
    {
        // Creates FloatingDotsView, which the appearing and disappearing handlers use.
        InitializeComponent();
    }

    /// <inheritdoc/>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Paired with StopDotsAnimation in OnDisappearing, so the dots animate only while this
        // page is visible.
        FloatingDotsView.StartDotsAnimation();
    }

    /// <inheritdoc/>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        FloatingDotsView.StopDotsAnimation();
    }
}
