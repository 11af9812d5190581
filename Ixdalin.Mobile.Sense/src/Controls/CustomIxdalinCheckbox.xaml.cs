/*
 * A tappable checkbox control: tapping the image flips a checked flag, and tapping the label opens
 * a link. Each bindable property's change callback copies the new value onto the named child
 * elements that InitializeComponent creates. Checked state drives two things together, the image
 * source and the label opacity, and the label is dimmed to DisabledOpacity while unchecked.
 * IsChecked binds two-way, so a tap also updates a bound source.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Compatibility;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;
using IView = Microsoft.Maui.IView;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class CustomIxdalinCheckbox
{
    public static readonly BindableProperty UrlProperty = BindableProperty.Create(
        nameof(Url),
        typeof(string),
        typeof(CustomIxdalinCheckbox),
        defaultValue: "",
        propertyChanged: UrlPropertyChanged
    );

    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text),
        typeof(string),
        typeof(CustomIxdalinCheckbox),
        defaultValue: "Checkbox",
        propertyChanged: TextPropertyChanged
        );

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor),
        typeof(Color),
        typeof(CustomIxdalinCheckbox),
        defaultValue: SenseColors.BlueForeground,
        propertyChanged: TextColorPropertyChanged
        );

    public static readonly BindableProperty TextFontFamilyProperty = BindableProperty.Create(
        nameof(TextFontFamily),
        typeof(string),
        typeof(CustomIxdalinCheckbox),
        defaultValue: Fonts.SemiBold,
        propertyChanged: TextFontFamilyPropertyChanged
        );

    public static readonly BindableProperty UncheckedImageSourceProperty = BindableProperty.Create(
        nameof(UncheckedImageSource),
        typeof(string),
        typeof(CustomIxdalinCheckbox),
        defaultValue: ImageUnchecked
        );

    public static readonly BindableProperty CheckedImageSourceProperty = BindableProperty.Create(
        nameof(CheckedImageSource),
        typeof(string),
        typeof(CustomIxdalinCheckbox),
        defaultValue: ImageChecked
        );

    /// <summary>
    /// Two-way binding lets a toggle made by tapping flow back to the bound view model, not only
    /// from it.
    /// </summary>
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
        nameof(IsChecked),
        typeof(bool),
        typeof(CustomIxdalinCheckbox),
        defaultValue: false,
        BindingMode.TwoWay,
        propertyChanged: IsCheckedPropertyChanged
        );

    /// <summary>
    /// Stored as float, so the change callback only reacts to values that arrive as float.
    /// </summary>
    public static readonly BindableProperty DisabledOpacityProperty = BindableProperty.Create(
        nameof(DisabledOpacity),
        typeof(float),
        typeof(CustomIxdalinCheckbox),
        defaultValue: HalfOpacity,
        propertyChanged: DisabledOpacityPropertyChanged
        );

    private const string ImageUnchecked = "ic_unchecked";
    private const string ImageChecked = "ic_checked";
    private const float FullOpacity = 1.0f;
    private const float HalfOpacity = 0.5f;

    public CustomIxdalinCheckbox()
    {
        InitializeComponent();

        // Only the image toggles the state; the label has its own tap handler and does not toggle.
        CheckboxImage.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(OnToggle)
        });

        CheckboxLabel.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(OnOpenURL)
        });

        // Change callbacks do not run for default values, so the unchecked look (dimmed label,
        // unchecked image) is applied here directly.
        CheckboxLabel.Opacity = DisabledOpacity;
        CheckboxImage.Source = ImageUnchecked;
    }

    #region Propeties

    public string Url
    {
        get => (string)GetValue(UrlProperty);
        set => SetValue(UrlProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public string TextFontFamily
    {
        get => (string)GetValue(TextFontFamilyProperty);
        set => SetValue(TextFontFamilyProperty, value);
    }

    public string UncheckedImageSource
    {
        get => (string)GetValue(UncheckedImageSourceProperty);
        set => SetValue(UncheckedImageSourceProperty, value);
    }

    public string CheckedImageSource
    {
        get => (string)GetValue(CheckedImageSourceProperty);
        set => SetValue(CheckedImageSourceProperty, value);
    }

    public bool IsChecked
    {
        get => (bool)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    public float DisabledOpacity
    {
        get => (float)GetValue(DisabledOpacityProperty);
        set => SetValue(DisabledOpacityProperty, value);
    }

    #endregion

    private void OnToggle()
    {
        // Assigning IsChecked raises IsCheckedPropertyChanged, which already runs SetChecked; the
        // explicit call then applies the same state a second time.
        IsChecked = !IsChecked;
        SetChecked(IsChecked);
    }

    private void OnOpenURL()
    {
        // A null or empty Url makes a label tap do nothing. A value that is not an absolute URI
        // makes the Uri constructor throw.
        if (!string.IsNullOrEmpty(Url))
        {
            Launcher.OpenAsync(new Uri(Url));
        }
    }

    /// <summary>
    /// Applies one checked state to both children. For example, when unchecked with DisabledOpacity
    /// 0.5, the label shows at 0.5 with UncheckedImageSource; when checked, it shows at 1.0 with
    /// CheckedImageSource.
    /// </summary>
    private void SetChecked(bool isChecked)
    {
        CheckboxImage.Source = isChecked ? CheckedImageSource : UncheckedImageSource;
        CheckboxLabel.Opacity = isChecked ? FullOpacity : DisabledOpacity;
    }

    #region View-specific Properties

    /// <summary>
    /// Like the other callbacks below, this one ignores a null new value, because the type pattern
    /// does not match null, so the label keeps its previous text.
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is string newText)
        {
            uiElement.CheckboxLabel.Text = newText;
        }
    }

    private static void TextColorPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is Color newColor)
        {
            uiElement.CheckboxLabel.TextColor = newColor;
        }
    }

    private static void TextFontFamilyPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is string newFont)
        {
            uiElement.CheckboxLabel.FontFamily = newFont;
        }
    }

    /// <summary>
    /// Runs only when the stored value actually changes, whether it comes from a binding, code or
    /// OnToggle.
    /// </summary>
    private static void IsCheckedPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is bool newIsChecked)
        {
            uiElement.SetChecked(newIsChecked);
        }
    }

    private static void UrlPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is string newUrl)
        {
            uiElement.Url = newUrl;
        }
    }

    /// <summary>
    /// A checked box keeps its label at full opacity. The new value takes effect now only if the
    /// box is unchecked; otherwise SetChecked reads it at the next uncheck.
    /// </summary>
    private static void DisabledOpacityPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        if (bindableObject is CustomIxdalinCheckbox uiElement && newValue is float newOpacity)
        {
            uiElement.CheckboxLabel.Opacity = uiElement.IsChecked ? FullOpacity : newOpacity;
        }
    }

    #endregion
}
