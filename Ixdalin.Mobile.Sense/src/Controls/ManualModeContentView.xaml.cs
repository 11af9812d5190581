/*
 * Builds its XAML layout, attaches a gesture recognizer, and forwards a slider color to the
 * embedded slider.
 */
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class ManualModeContentView : ContentView
{
    public ManualModeContentView()
    {
        InitializeComponent();
        // Container exists only after InitializeComponent runs.
        Container.GestureRecognizers.Add(new GestureRecognizer());
    }

    public void SetSliderColor(Color sliderColor)
    {
        ManualModeSlider.SliderColor = sliderColor;
    }
}
