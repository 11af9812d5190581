/*
 * Sizes two images from the container's width, and once the first grid row is shorter than half
 * the scroll view, gives the grid rows 1:2 star heights and disables the scroll view.
 */
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class VentilationProfilesContentView : ContentView
{
    private const float ImageAspectRatio = 0.4849624f;
    
    public VentilationProfilesContentView()
    {
        InitializeComponent();

        ImagesContainer.SizeChanged += ImagesContainer_SizeChanged;
        Container.GestureRecognizers.Add(new GestureRecognizer());
    }

    private void ImagesContainer_SizeChanged(object? sender, EventArgs e)
    {
        // The height is the width times the ratio, so a 400-wide container gives images about 194
        // high.
        VentilationImage.HeightRequest = ImagesContainer.Width * ImageAspectRatio;
        PollutionImage.HeightRequest = ImagesContainer.Width * ImageAspectRatio;

        // Handles every resize.
        if (!(GridFirstRowStackLayout.Height < GridSecondRowScrollView.Height / 2)) return;

        ProfilesGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
        ProfilesGrid.RowDefinitions[1].Height = new GridLength(2, GridUnitType.Star);
        GridSecondRowScrollView.IsEnabled = false;
    }
}
