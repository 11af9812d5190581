using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// Segmented control view cell
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SegmentedControlViewCell : ContentView
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public SegmentedControlViewCell()
    {
        // Loads the XAML; the selector binds ActiveSegmentIndex two-way, so taps write back to the
        // inherited binding context.
        InitializeComponent();
    }
}
