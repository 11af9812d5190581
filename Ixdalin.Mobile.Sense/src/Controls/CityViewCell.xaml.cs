/*
 * Code-behind for a city cell that exposes three bindable properties and pushes each new value
 * directly into the named child views City, ZipLabel and CityNameLabel from static change
 * handlers. Nothing is kept beyond the bindable values themselves. The handlers run only when a
 * value actually changes. City's background color is written by two handlers, so whichever
 * property changed last decides it.
 */
using System.Diagnostics.CodeAnalysis;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class CityViewCell
{
    /// <summary>
    /// Defaults to false, and MAUI calls propertyChanged only when the new value differs from the
    /// old one, so a cell never set to true keeps the margin and background declared in its XAML.
    /// </summary>
    public static readonly BindableProperty HasGroupedListAppearanceProperty = BindableProperty.Create(
        "HasGroupedListAppearance", typeof(bool), typeof(CityViewCell), false,
        BindingMode.OneWay, propertyChanged: HasGroupedListAppearancePropertyChanged);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        "TextColor", typeof(Color), typeof(CircleNumberView), default(Color),
        BindingMode.OneWay, propertyChanged: TextColorPropertyChanged);

    public static readonly BindableProperty CellBackgroundColorProperty = BindableProperty.Create(
        "CellBackgroundColor", typeof(Color), typeof(CircleNumberView), default(Color),
        BindingMode.OneWay, propertyChanged: CellBackgroundColorPropertyChanged);

    /// <summary>
    /// Horizontal inset for grouped mode: Thickness(CellMargin, 0) gives 16 on the left and right
    /// and 0 on the top and bottom.
    /// </summary>
    private const double CellMargin = 16;

    public CityViewCell()
    {
        InitializeComponent();
    }

    public bool HasGroupedListAppearance
    {
        get => (bool)GetValue(HasGroupedListAppearanceProperty);
        set => SetValue(HasGroupedListAppearanceProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public Color CellBackgroundColor
    {
        get => (Color)GetValue(CellBackgroundColorProperty);
        set => SetValue(CellBackgroundColorProperty, value);
    }

    private static void HasGroupedListAppearancePropertyChanged(
        BindableObject bindable, object oldValue, object newValue)
    {
        // The pattern checks skip the update when the handler gets another bindable type or a
        // value that isn't a bool.
        if ((bindable as CityViewCell) is CityViewCell cityViewCell && newValue is bool hasMargins)
        {
            // When true, City gets 16-unit side margins and a transparent background. When false,
            // it gets no margin and the SenseColors.BlueForeground background.
            cityViewCell.City.Margin = hasMargins ? new Thickness(CellMargin, 0) : new Thickness(0);
            cityViewCell.City.BackgroundColor =
                hasMargins ? Colors.Transparent : SenseColors.BlueForeground;
        }
    }

    private static void TextColorPropertyChanged(
        BindableObject bindable, object oldValue, object newValue)
    {
        if ((bindable as CityViewCell) is CityViewCell cityViewCell &&
            newValue is Color newColor)
        {
            cityViewCell.City.BackgroundColor = newColor;
            cityViewCell.ZipLabel.TextColor = newColor;
            cityViewCell.CityNameLabel.TextColor = newColor;
        }
    }

    private static void CellBackgroundColorPropertyChanged(
        BindableObject bindable, object oldValue, object newValue)
    {
        if ((bindable as CityViewCell) is CityViewCell cityViewCell &&
            newValue is Color newColor)
        {
            // Only the two labels take the cell background color; City's background is left to the
            // other two handlers.
            cityViewCell.ZipLabel.BackgroundColor = newColor;
            cityViewCell.CityNameLabel.BackgroundColor = newColor;
        }
    }
}
