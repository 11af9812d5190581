/*
 * Displays a country field whose placeholder, text and tap action come from bindable properties
 * and are copied onto child views named in the XAML. Placeholder and text go to CountryEntry, and
 * the command becomes a tap gesture on CountrySelectionView. Each property-changed callback writes
 * the new value to its child. A null or wrongly typed value is ignored, so the child keeps its
 * previous value.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CountrySelectionEntryView : ContentView
{
    //commands
    public static readonly BindableProperty CommandEntryTappedProperty = BindableProperty.Create(nameof(CommandEntryTapped), typeof(ICommand), typeof(CountrySelectionEntryView), null, BindingMode.OneWay, null, CommandEntryTappedPropertyChanged);

    //placeholder
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CountrySelectionEntryView), null, BindingMode.OneWay, null, PlaceholderPropertyChanged);

    // text
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CountrySelectionEntryView), null, BindingMode.OneWay, null, TextPropertyChanged);

    /// <summary>
    /// InitializeComponent creates CountryEntry and CountrySelectionView, which the property
    /// callbacks below write to.
    /// </summary>
    public CountrySelectionEntryView()
    {
        InitializeComponent();
    }

    //commands
    public ICommand CommandEntryTapped
    {
        get => (ICommand)GetValue(CommandEntryTappedProperty);
        set => SetValue(CommandEntryTappedProperty, value);
    }

    //placeholder
    public string? Placeholder
    {
        get => (string?)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    // text
    public string? Text
    {
        get => (string?)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Clearing before adding keeps exactly one tap recognizer after the command is rebound, so an
    /// old command is not run alongside the new one. A null command fails the type check, so the
    /// previous recognizer stays active.
    /// </summary>
    private static void CommandEntryTappedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CountrySelectionEntryView countrySelectionEntryView && newValue is ICommand command)
        {
            countrySelectionEntryView.CommandEntryTapped = command;
            countrySelectionEntryView.CountrySelectionView.GestureRecognizers.Clear();
            countrySelectionEntryView.CountrySelectionView.GestureRecognizers.Add(new TapGestureRecognizer() { Command = countrySelectionEntryView.CommandEntryTapped });
        }
    }

    /// <summary>
    /// Setting Placeholder to null leaves the entry showing its last placeholder rather than
    /// clearing it.
    /// </summary>
    private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CountrySelectionEntryView countrySelectionEntryView && newValue is string placeholder)
        {
            countrySelectionEntryView.CountryEntry.Placeholder = placeholder;
        }
    }

    /// <summary>
    /// Text flows one way, from this property into the entry. Nothing here copies edits in
    /// CountryEntry back into Text.
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CountrySelectionEntryView countrySelectionEntryView && newValue is string text)
        {
            countrySelectionEntryView.CountryEntry.Text = text;
        }
    }
}
