/*
 * A composite text input built around the inner EntryView, with a floating PlaceholderLabelView,
 * an underline LineView, an error label, a tappable right icon and a DisabledView overlay. The
 * public bindable properties are the control's interface: each change callback either copies the
 * new value onto a child view or reruns a shared helper (SetText, SetHighlighted, ValidateInput,
 * SetIsPassword, SetRightIconCommand). Text is two-way: typing in EntryView writes back to Text,
 * which goes through SetText and validation again. The fields _hasFocus, _isInitial and
 * _placeholderNeedAnimation are shared by those helpers and decide the underline colour, whether
 * errors appear, and whether the placeholder animates. Setup must run after InitializeComponent
 * because it reads and subscribes to the child views.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using ClearButtonVisibility = Microsoft.Maui.ClearButtonVisibility;
using Font = Microsoft.Maui.Font;
using Fonts = Ixdalin.Mobile.Sense.Utils.Fonts;
using SenseColors = Ixdalin.Mobile.Sense.Constants.SenseColors;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class CustomIxdalinEntry
{
    /// <summary>
    /// Defaults to true; each change reruns ValidateInput, but setting it false only shows the
    /// error state once _isInitial has been cleared by non-empty text.
    /// </summary>
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(
        "IsValid", typeof(bool), typeof(CustomIxdalinEntry), true, BindingMode.OneWay,
        propertyChanged: ValidatePropertyChanged);

    /// <summary>
    /// The callback copies the string straight to RightIconView.Source; SetIsPassword overrides the
    /// icon while IsPassword is true and clears this value when IsPassword becomes false.
    /// </summary>
    public static readonly BindableProperty RightIconProperty = BindableProperty.Create(
        "RightIcon", typeof(string), typeof(CustomIxdalinEntry), "", BindingMode.OneWay,
        propertyChanged: RightIconPropertyChanged);

    /// <summary>
    /// A null command disables the icon and detaches the tap gesture; a non-null one enables it and
    /// routes taps to the command.
    /// </summary>
    public static readonly BindableProperty CommandRightIconProperty = BindableProperty.Create(
        "CommandRightIcon", typeof(ICommand), typeof(CustomIxdalinEntry), null, BindingMode.OneWay,
        propertyChanged: CommandRightIconPropertyChanged);

    /// <summary>
    /// Has no change callback, so nothing in this class pushes the font onto a child view.
    /// </summary>
    public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font),
        typeof(CustomIxdalinEntry), Font.Default);

    /// <summary>
    /// DefaultColor and HighlightColor share HighlightedPropertyChanged, so changing either
    /// recolours the underline right away for the current focus state.
    /// </summary>
    public static readonly BindableProperty DefaultColorProperty = BindableProperty.Create(
        "DefaultColor", typeof(Color),
        typeof(CustomIxdalinEntry), SenseColors.TextLightGrey, BindingMode.OneWay,
        propertyChanged: HighlightedPropertyChanged);

    public static readonly BindableProperty HighlightColorProperty = BindableProperty.Create(
        "HighlightColor", typeof(Color),
        typeof(CustomIxdalinEntry), SenseColors.BlueForeground, BindingMode.OneWay,
        propertyChanged: HighlightedPropertyChanged);

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create("Keyboard", typeof(Microsoft.Maui.Keyboard), typeof(CustomIxdalinEntry), null,
            BindingMode.OneWay, propertyChanged: KeyboardPropertyChanged);

    public static readonly BindableProperty ReturnTypeProperty =
        BindableProperty.Create("ReturnType", typeof(ReturnType), typeof(CustomIxdalinEntry), ReturnType.Default,
            BindingMode.OneWay, propertyChanged: ReturnTypePropertyChanged);

    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
        "IsPassword", typeof(bool),
        typeof(CustomIxdalinEntry), false, BindingMode.OneWay, propertyChanged: IsPasswordPropertyChanged);

    /// <summary>
    /// TwoWay so that text typed into EntryView, copied back in OnTextChanged, reaches the bound
    /// source.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        "Text", typeof(string),
        typeof(CustomIxdalinEntry), "", BindingMode.TwoWay, propertyChanged: TextPropertyChanged);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        "TextColor", typeof(Color),
        typeof(CustomIxdalinEntry), SenseColors.TextDarkGrey, BindingMode.OneWay,
        propertyChanged: TextColorPropertyChanged);

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        "Placeholder", typeof(string),
        typeof(CustomIxdalinEntry), string.Empty, BindingMode.OneWay, propertyChanged: PlaceholderPropertyChanged);

    /// <summary>
    /// Applied to EntryView.PlaceholderColor, the inline placeholder shown while unfocused and
    /// empty, not to the floating label.
    /// </summary>
    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(
        "PlaceholderColorProperty", typeof(Color),
        typeof(CustomIxdalinEntry), SenseColors.TextLightGrey, BindingMode.OneWay,
        propertyChanged: PlaceholderColorPropertyChanged);

    public static readonly BindableProperty ErrorColorProperty = BindableProperty.Create(
        "ErrorColor", typeof(Color),
        typeof(CustomIxdalinEntry), SenseColors.ErrorTextRed, BindingMode.OneWay,
        propertyChanged: ErrorColorPropertyChanged);

    public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(
        "ErrorText", typeof(string),
        typeof(CustomIxdalinEntry), "", BindingMode.OneWay, propertyChanged: ErrorTextPropertyChanged);

    /// <summary>
    /// The value is handed to EntryView.MaxLength unchanged; the callback fires only when the value
    /// differs from the current one, so leaving the default 0 never touches the inner Entry.
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
        "MaxLength", typeof(int),
        typeof(CustomIxdalinEntry), 0, BindingMode.OneWay, propertyChanged: MaxLengthPropertyChanged);

    /// <summary>
    /// When false the inner Entry becomes read-only and input-transparent; when true both are
    /// lifted.
    /// </summary>
    public static readonly BindableProperty IsEntryEnabledProperty = BindableProperty.Create(
        "IsEntryEnabled", typeof(bool),
        typeof(CustomIxdalinEntry), false, BindingMode.OneWay, propertyChanged: IsEntryEnabledPropertyChanged);

    /// <summary>
    /// Only controls the visibility of DisabledView (shown when false); it does not change
    /// EntryView's own read-only state.
    /// </summary>
    public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(
        "IsEnabled", typeof(bool),
        typeof(CustomIxdalinEntry), true, BindingMode.OneWay, propertyChanged: IsEnabledPropertyChanged);

    public static readonly BindableProperty ShowSeparatorProperty = BindableProperty.Create(
        "ShowSeparator", typeof(bool),
        typeof(CustomIxdalinEntry), true, BindingMode.OneWay, propertyChanged: ShowSeparatorPropertyChanged);

    public static readonly BindableProperty ClearButtonVisibleProperty = BindableProperty.Create(
        "ClearButtonVisible", typeof(ClearButtonVisibility),
        typeof(CustomIxdalinEntry), null, BindingMode.OneWay, propertyChanged: ClearButtonVisiblePropertyChanged);

    /// <summary>
    /// Toggles masking; SetIsPassword assigns it to CommandRightIcon while IsPassword is true so
    /// tapping the icon shows or hides the text.
    /// </summary>
    private readonly ICommand _commandPassword;

    /// <summary>
    /// A single recognizer instance is reused so that SetRightIconCommand can remove the same
    /// object it added.
    /// </summary>
    private readonly TapGestureRecognizer _rightTapGesture;
    /// <summary>
    /// Tracks focus so repeated Focused or Unfocused events are ignored and OnLostFocus is raised
    /// once per loss of focus.
    /// </summary>
    private bool _hasFocus;
    /// <summary>
    /// True until Text is first non-empty and never set back; while true an invalid state does not
    /// show errors and the underline always follows focus.
    /// </summary>
    private bool _isInitial = true;
    /// <summary>
    /// Re-armed each time the field loses focus while empty, so the floating-label animation runs
    /// once per focus rather than on every SetPlaceholder call.
    /// </summary>
    private bool _placeholderNeedAnimation = true;

    public CustomIxdalinEntry()
    {
        InitializeComponent();

        // Sample values let the layout be previewed in the designer; SetHighlighted and
        // SetPlaceholder return early there, so no animations run.
        if (DesignMode.IsDesignModeEnabled)
        {
            Placeholder = "Placeholder";
            Text = "Text";
            RightIcon = "ic_show_pass";
        }

        _commandPassword = new Command(TogglePassword);
        _rightTapGesture = new TapGestureRecognizer();
        // Pushes the initial property values onto the child views, since change callbacks fire
        // only for values that differ from their defaults.
        Setup();
    }

    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    public string RightIcon
    {
        get => (string)GetValue(RightIconProperty);
        set => SetValue(RightIconProperty, value);
    }

    public ICommand CommandRightIcon
    {
        get => (ICommand)GetValue(CommandRightIconProperty);
        set => SetValue(CommandRightIconProperty, value);
    }

    public Font Font
    {
        get => (Font)GetValue(FontProperty);
        set => SetValue(FontProperty, value);
    }

    public Color DefaultColor
    {
        get => (Color)GetValue(DefaultColorProperty);
        set => SetValue(DefaultColorProperty, value);
    }

    public Color HighlightColor
    {
        get => (Color)GetValue(HighlightColorProperty);
        set => SetValue(HighlightColorProperty, value);
    }

    public Microsoft.Maui.Keyboard Keyboard
    {
        get => (Microsoft.Maui.Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public ReturnType ReturnType
    {
        get => (ReturnType)GetValue(ReturnTypeProperty);
        set => SetValue(ReturnTypeProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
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

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public Color PlaceholderColor
    {
        get => (Color)GetValue(PlaceholderColorProperty);
        set => SetValue(PlaceholderColorProperty, value);
    }

    public Color ErrorColor
    {
        get => (Color)GetValue(ErrorColorProperty);
        set => SetValue(ErrorColorProperty, value);
    }

    public string ErrorText
    {
        get => (string)GetValue(ErrorTextProperty);
        set => SetValue(ErrorTextProperty, value);
    }

    public bool IsEntryEnabled
    {
        get => (bool)GetValue(IsEntryEnabledProperty);
        set => SetValue(IsEntryEnabledProperty, value);
    }

    public bool ShowSeparator
    {
        get => (bool)GetValue(ShowSeparatorProperty);
        set => SetValue(ShowSeparatorProperty, value);
    }

    public ClearButtonVisibility ClearButtonVisible
    {
        get => (ClearButtonVisibility)GetValue(ClearButtonVisibleProperty);
        set => SetValue(ClearButtonVisibleProperty, value);
    }

    /// <summary>
    /// Raised after the unfocus restyle, with null event args.
    /// </summary>
    public event EventHandler OnLostFocus;
    /// <summary>
    /// Re-raised from OnTextChanged with this control as the sender and the inner Entry's event
    /// args.
    /// </summary>
    public event EventHandler<TextChangedEventArgs> TextChanged;

    private void Setup()
    {
        SetText();
        EntryView.TextColor = TextColor;
        SetPlaceholderText();
        SetPlaceholderColor();
        SetHighlighted();
        ErrorLabelView.TextColor = ErrorColor;
        // Subscribed only after SetText has copied the initial Text into EntryView, so that first
        // assignment does not bounce back through OnTextChanged.
        EntryView.TextChanged += OnTextChanged;
        EntryView.Focused += OnFocusEvent;
        EntryView.Unfocused += OnUnFocusEvent;
    }
    /// <summary>
    /// Non-empty Text ends the initial phase permanently before validation runs. Typing "a" goes
    /// OnTextChanged, then Text = "a", then TextPropertyChanged here; EntryView.Text is then set to
    /// the value it already holds, which stops the loop.
    /// </summary>
    private void SetText()
    {
        if (!string.IsNullOrEmpty(Text))
        {
            _isInitial = false;
        }
        EntryView.Text = Text;
        ValidateInput();
    }

    private void SetKeyboard()
    {
        EntryView.Keyboard = Keyboard;
    }

    /// <summary>
    /// Updates the floating label's text, then reapplies the placeholder state for the current
    /// focus.
    /// </summary>
    private void SetPlaceholderText()
    {
        PlaceholderLabelView.Text = Placeholder;
        SetPlaceholder(EntryView.IsFocused);
    }

    private void SetPlaceholderColor()
    {
        EntryView.PlaceholderColor = PlaceholderColor;
    }


    /// <summary>
    /// Yields for 16 ms before restyling, so SetHighlighted reads EntryView.IsFocused after the
    /// focus event has been handled.
    /// </summary>
    private async void OnFocusEvent(object sender, FocusEventArgs e)
    {
        if (_hasFocus) return;
        _hasFocus = true;
        await Task.Delay(16);
        SetHighlighted();
    }

    /// <summary>
    /// Clears the flag first so a second Unfocused event during the delay is ignored, then restyles
    /// and raises OnLostFocus.
    /// </summary>
    private async void OnUnFocusEvent(object sender, FocusEventArgs e)
    {
        if (!_hasFocus) return;
        _hasFocus = false;
        await Task.Delay(16);
        SetHighlighted();
        OnLostFocus?.Invoke(this, null);
    }

    /// <summary>
    /// The condition reduces to _isInitial || IsValid; after the initial phase with IsValid false
    /// the underline keeps the ErrorColor set by ValidateInput instead of following focus.
    /// </summary>
    private void SetHighlighted()
    {
        if (DesignMode.IsDesignModeEnabled) return;
        SetPlaceholder(EntryView.IsFocused);
        if (_isInitial || (!_isInitial && IsValid))
        {
            if (EntryView.IsFocused)
            {
                LineView.BackgroundColor = HighlightColor;
            }
            else
            {
                LineView.BackgroundColor = DefaultColor;
            }
        }
    }

    /// <summary>
    /// Picks one of three states. With text, the floating label stays visible and nothing else
    /// changes. Focused and empty: the inline placeholder is cleared and, once per focus, the label
    /// starts EntryView.Height - label height below its spot (for example 40 - 16 = 24) and slides
    /// to 0 while fading in over 250 ms. Unfocused and empty: the inline placeholder returns, the
    /// label is hidden and the animation is re-armed.
    /// </summary>
    private void SetPlaceholder(bool isFocus)
    {
        if (DesignMode.IsDesignModeEnabled) return;
        if (!string.IsNullOrEmpty(EntryView.Text))
        {
            PlaceholderLabelView.Opacity = 1;
            return;
        }

        if (isFocus)
        {
            EntryView.Placeholder = string.Empty;
            if (_placeholderNeedAnimation)
            {
                _placeholderNeedAnimation = false;
                PlaceholderLabelView.TranslationY = EntryView.Height - PlaceholderLabelView.Height;
                PlaceholderLabelView.FadeTo(1, 250);
                PlaceholderLabelView.TranslateTo(0, 0, 250);
            }
        }
        else
        {
            _placeholderNeedAnimation = true;
            EntryView.Placeholder = Placeholder;
            PlaceholderLabelView.Opacity = 0;
        }
    }

    /// <summary>
    /// Keeps IsEnabled, the recognizer's command and its attachment in step so a null command
    /// leaves the icon inert.
    /// </summary>
    private void SetRightIconCommand()
    {
        if (CommandRightIcon == null)
        {
            RightIconView.IsEnabled = false;
            _rightTapGesture.Command = null;
            RightIconView.GestureRecognizers.Remove(_rightTapGesture);
        }
        else
        {
            RightIconView.IsEnabled = true;
            _rightTapGesture.Command = CommandRightIcon;
            RightIconView.GestureRecognizers.Add(_rightTapGesture);
        }
    }

    /// <summary>
    /// Flips only EntryView.IsPassword, leaving the IsPassword property unchanged; the icon image
    /// and tint follow the new mask state, and focus returns to the field. It expects RightIconView
    /// to carry an IconTintColorBehavior.
    /// </summary>
    private void TogglePassword()
    {
        EntryView.IsPassword = !EntryView.IsPassword;
        RightIconView.Source = EntryView.IsPassword ? "ic_show_pass" : "ic_hide_pass";
        RightIconView.Behaviors.OfType<IconTintColorBehavior>().FirstOrDefault().TintColor =
            EntryView.IsPassword
                ? SenseColors.LightGreyBackground
                : HighlightColor;
        EntryView.Focus();
    }

    private void SetIsPassword()
    {
        // The inner Entry masking follows IsPassword directly, and the matching icon is set.
        EntryView.IsPassword = IsPassword;
        // While IsPassword is true the show-password icon is used; otherwise the current RightIcon
        // is shown.
        RightIconView.Source = IsPassword ? "ic_show_pass" : RightIcon;
        RightIconView.Behaviors.OfType<IconTintColorBehavior>().FirstOrDefault().TintColor =
            EntryView.IsPassword
                ? SenseColors.LightGreyBackground
                : HighlightColor;
        // Setting the command runs SetRightIconCommand; when IsPassword is false the command is
        // set to null, which disables the icon, and RightIcon is then emptied, whose callback
        // clears the icon source.
        CommandRightIcon = IsPassword ? _commandPassword : null;
        if (!IsPassword)
        {
            RightIcon = string.Empty;
        }
    }

    /// <summary>
    /// The valid branch restores focus styling, the normal text colour and hides the error label.
    /// The invalid branch does nothing during the initial phase; after it, the text uses the fixed
    /// SenseColors.ErrorTextRed while the underline uses ErrorColor.
    /// </summary>
    private void ValidateInput()
    {
        if (IsValid)
        {
            SetHighlighted();
            EntryView.TextColor = TextColor;
            ErrorLabelView.IsVisible = false;
        }
        else
        {
            if (!_isInitial)
            {
                EntryView.TextColor = SenseColors.ErrorTextRed;
                LineView.BackgroundColor = ErrorColor;
                ErrorLabelView.IsVisible = true;
            }
        }
    }

    /// <summary>
    /// Copies typed text into the bindable Text so bindings and validation see it, then forwards
    /// the event to subscribers.
    /// </summary>
    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        Text = e.NewTextValue;
        TextChanged?.Invoke(this, e);
    }

    /// <summary>
    /// The bindable property callbacks below cast the sender straight to CustomIxdalinEntry and
    /// forward the new value or rerun one helper.
    /// </summary>
    private static void ReturnTypePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.EntryView.ReturnType = (ReturnType)newValue;
    }

    private static void IsPasswordPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetIsPassword();
    }

    private static void RightIconPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.RightIconView.Source = (string)newValue;
    }

    private static void CommandRightIconPropertyChanged(BindableObject bindableObject, object oldValue,
        object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetRightIconCommand();
    }

    private static void KeyboardPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetKeyboard();
    }

    private static void TextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetText();
    }

    private static void TextColorPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.EntryView.TextColor = (Color)newValue;
    }

    private static void PlaceholderPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetPlaceholderText();
    }

    private static void PlaceholderColorPropertyChanged(BindableObject bindableObject, object oldValue,
        object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetPlaceholderColor();
    }

    private static void ValidatePropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.ValidateInput();
    }

    private static void HighlightedPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.SetHighlighted();
    }

    /// <summary>
    /// Updates the error label colour, then revalidates so an underline already in the error state
    /// picks up the new colour.
    /// </summary>
    private static void ErrorColorPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.ErrorLabelView.TextColor = (Color)newValue;
        customIxdalinEntryView.ValidateInput();
    }

    private static void ErrorTextPropertyChanged(BindableObject bindableObject, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindableObject;
        customIxdalinEntryView.ErrorLabelView.Text = (string)newValue;
    }

    private static void MaxLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindable;
        customIxdalinEntryView.EntryView.MaxLength = (int)newValue;
    }

    /// <summary>
    /// Both flags are set so the disabled entry neither accepts typing nor takes taps; input passes
    /// through to whatever lies beneath.
    /// </summary>
    private static void IsEntryEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindable;
        customIxdalinEntryView.EntryView.IsReadOnly = !(bool)newValue;
        customIxdalinEntryView.EntryView.InputTransparent = !(bool)newValue;
    }

    private static void IsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindable;
        customIxdalinEntryView.DisabledView.IsVisible = !(bool)newValue;
    }

    private static void ShowSeparatorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customIxdalinEntryView = (CustomIxdalinEntry)bindable;
        customIxdalinEntryView.LineView.IsVisible = (bool)newValue;
    }

    /// <summary>
    /// On iOS versions below 16 the setting is ignored entirely. WhileEditing also hides the right
    /// icon; no other value makes it visible again here.
    /// </summary>
    private static void ClearButtonVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (OperatingSystem.IsIOS() && !OperatingSystem.IsIOSVersionAtLeast(16))
        {
            return;
        }

        var customIxdalinEntryView = bindable as CustomIxdalinEntry;

        if (customIxdalinEntryView is not null &&
            newValue is ClearButtonVisibility clearButtonVisibility)
        {
            customIxdalinEntryView.EntryView.ClearButtonVisibility = clearButtonVisibility;

            if (clearButtonVisibility == ClearButtonVisibility.WhileEditing)
            {
                customIxdalinEntryView.RightIconView.IsVisible = false;
            }
        }
    }
}
