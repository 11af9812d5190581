/*
 * Shows a count as white centred text on a red rounded badge, changing only the label text when
 * AlertsCount changes.
 */
namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// The number of open alerts in a red circle.
/// </summary>
public class AlertCounterView : ContentView
{
    /// <summary>
    /// The callback writes straight into the label, so the view needs no binding of its own; the
    /// default 0 matches the label's starting text.
    /// </summary>
    public static readonly BindableProperty AlertsCountProperty = BindableProperty.Create(nameof(AlertsCount), typeof(int), typeof(AlertCounterView), 0,
        propertyChanged: (bindable, _, newValue) => ((AlertCounterView)bindable)._countLabel.Text = newValue?.ToString());

    private readonly Label _countLabel = new()
    {
        Text = "0",
        TextColor = Colors.White,
        FontSize = 12,
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
    };

    public AlertCounterView()
    {
        // No stroke, and a corner radius of 10 rounds the badge.
        Content = new Border
        {
            BackgroundColor = Constants.SenseColors.ErrorTextRed,
            StrokeThickness = 0,
            StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 10 },
            Content = _countLabel,
        };
    }

    public int AlertsCount
    {
        get => (int)GetValue(AlertsCountProperty);
        set => SetValue(AlertsCountProperty, value);
    }
}
