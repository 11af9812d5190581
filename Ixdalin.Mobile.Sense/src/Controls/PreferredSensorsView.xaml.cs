namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// The preferred sensors choice of a SensePreferredSensorsCell: the comfort index or one sensor of
/// the row, each picked by tapping it.
/// </summary>
public partial class PreferredSensorsView : ContentView
{
    public PreferredSensorsView()
    {
        InitializeComponent();
    }
}
