/*
 * A MAUI content view that loads its XAML layout and exposes one bindable boolean,
 * CanResizeOnKeyboardShown, which defaults to true.
 */
using Contentview = Microsoft.Maui.Controls.ContentView;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class KeyboardView : Contentview
{
    public KeyboardView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Registered as bool with a default of true; one-way binding carries source values into the
    /// view but not back.
    /// </summary>
    public static readonly BindableProperty CanResizeOnKeyboardShownProperty =
        BindableProperty.Create(nameof(CanResizeOnKeyboardShown), typeof(bool), typeof(KeyboardView), true,
            BindingMode.OneWay);

    public bool CanResizeOnKeyboardShown
    {
        // The unboxing cast matches the bool type registered above.
        get => (bool)GetValue(CanResizeOnKeyboardShownProperty);
        set => SetValue(CanResizeOnKeyboardShownProperty, value);
    }
}
