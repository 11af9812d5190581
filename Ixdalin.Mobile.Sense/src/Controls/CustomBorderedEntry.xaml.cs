/*
 * Wraps an inner entry in a coloured border with an error label below it and an optional
 * tap-to-toggle password icon. Each bindable property's change callback pushes its value onto the
 * inner views. Typed text flows from the inner entry into Text, then back through UpdateText,
 * which re-runs validation. The border and error styling depend on focus, IsValid and whether any
 * non-empty text has arrived yet.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class CustomBorderedEntry
{
    /// <summary>
    /// Two-way, so text typed into the inner entry reaches a bound view-model property through this
    /// property.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(TextProperty), typeof(string), typeof(CustomBorderedEntry), string.Empty, BindingMode.TwoWay,
            propertyChanged: TextPropertyChanged);

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(PlaceholderProperty), typeof(string), typeof(CustomBorderedEntry), string.Empty,
            BindingMode.OneWay, propertyChanged: PlaceholderPropertyChanged);

    public static readonly BindableProperty IsValidProperty =
        BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(CustomBorderedEntry), true, BindingMode.OneWay,
            propertyChanged: IsValidPropertyChanged);

    public static readonly BindableProperty EntryReturnTypeProperty =
        BindableProperty.Create(nameof(EntryReturnType), typeof(ReturnType), typeof(CustomBorderedEntry), ReturnType.Default,
            BindingMode.OneWay, propertyChanged: EntryReturnTypePropertyChanged);

    public static readonly BindableProperty ErrorTextProperty =
        BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(CustomBorderedEntry), string.Empty, BindingMode.OneWay,
            propertyChanged: ErrorTextPropertyChanged);

    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomBorderedEntry), false, BindingMode.OneWay,
            propertyChanged: IsPasswordPropertyChanged);

    private readonly ICommand _commandPassword;
    private const string ShowPasswordIcon = "ic_show_pass";
    private const string HidePasswordIcon = "ic_hide_pass";
    private readonly TapGestureRecognizer _rightTapGesture;

    /// <summary>
    /// Stays true until UpdateText first receives non-empty text and is never reset afterwards.
    /// While it is true, an invalid state shows no error styling.
    /// </summary>
    private bool _isInitial = true;

    public CustomBorderedEntry()
    {
        InitializeComponent();

        // Copies the typed text into Text, whose callback then writes the same string back to
        // EntryView. Bindable properties skip change handling when the value is equal, so this
        // round trip does not loop.
        EntryView.TextChanged += (_, e) =>
        {
            Text = e.NewTextValue;
        };

        _commandPassword = new Command(TogglePassword);
        _rightTapGesture = new TapGestureRecognizer();
        EntryView.Focused += OnFocusEvent;
        EntryView.Unfocused += OnUnFocusEvent;
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    public string EntryReturnType
    {
        get => ((ReturnType)GetValue(EntryReturnTypeProperty)).ToString();
        // The value must be a ReturnType member name, for example "Next" becomes ReturnType.Next.
        // An unknown name makes Enum.Parse throw. The getter gives back the name string.
        set => SetValue(EntryReturnTypeProperty, Enum.Parse<ReturnType>(value));
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    /// <summary>
    /// When valid, it restores the focus-based border, hides the error and uses dark text. When
    /// invalid, it shows a red border, red text and the error label.
    /// </summary>
    public void ValidateInput(bool isValid)
    {
        if (isValid)
        {
            SetHighlighted();
            ErrorLabelView.IsVisible = false;
            EntryView.TextColor = SenseColors.TextDarkGrey;
        }
        else
        {
            // Leaves an empty, untouched field unstyled even when IsValid is already false.
            if (!_isInitial)
            {
                ErrorLabelView.IsVisible = true;
                EntryBorderView.Stroke = SenseColors.ErrorTextRed;
                EntryView.TextColor = SenseColors.ErrorTextRed;
            }
        }
    }

    /// <summary>
    /// Empty or null text leaves _isInitial unchanged. The check uses the current IsValid; when the
    /// view model updates IsValid afterwards, IsValidPropertyChanged validates again.
    /// </summary>
    public void UpdateText(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            _isInitial = false;
        }

        EntryView.Text = text;
        ValidateInput(IsValid);
    }

    /// <summary>
    /// The icon shows the "show" image while the text is masked and the "hide" image while it is
    /// visible. Focus is requested again so editing continues after the tap.
    /// </summary>
    private void TogglePassword()
    {
        EntryView.IsPassword = !EntryView.IsPassword;
        RightIconView.Source = EntryView.IsPassword ? ShowPasswordIcon : HidePasswordIcon;
        EntryView.Focus();
    }

    /// <summary>
    /// Flips the current masking state, then enables the icon and attaches the shared tap gesture,
    /// which runs TogglePassword.
    /// </summary>
    private void SetIsPassword()
    {
        TogglePassword();
        RightIconView.IsEnabled = true;
        _rightTapGesture.Command = _commandPassword;
        RightIconView.GestureRecognizers.Add(_rightTapGesture);
    }

    private void OnFocusEvent(object? sender, FocusEventArgs e)
    {
        SetHighlighted();
    }

    private void OnUnFocusEvent(object? sender, FocusEventArgs e)
    {
        SetHighlighted();
    }

    /// <summary>
    /// Skipped in the designer.
    /// </summary>
    private void SetHighlighted()
    {
        if (DesignMode.IsDesignModeEnabled) return;

        // This amounts to "_isInitial or IsValid". After real input has failed validation, focus
        // changes leave the red error border in place.
        if (_isInitial || (!_isInitial && IsValid))
            if (EntryView.IsFocused)
                EntryBorderView.Stroke = SenseColors.BlueForeground;
            else
                EntryBorderView.Stroke = SenseColors.LightGreyBackground;
    }

    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomBorderedEntry control && newValue is string text) control.UpdateText(text);
    }

    private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomBorderedEntry control && newValue is string text) control.EntryView.Placeholder = text;
    }

    private static void IsValidPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomBorderedEntry control && newValue is bool value) control.ValidateInput(value);
    }

    private static void EntryReturnTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomBorderedEntry control && newValue is ReturnType returnType)
            control.EntryView.ReturnType = returnType;
    }

    private static void ErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomBorderedEntry control && newValue is string value) control.ErrorLabelView.Text = value;
    }

    private static void IsPasswordPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Runs on every change notification, whatever the new value is.
        if (bindable is CustomBorderedEntry control) control.SetIsPassword();
    }
}
