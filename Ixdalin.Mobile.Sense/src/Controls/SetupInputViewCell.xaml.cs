/*
 * Code-behind for a text input cell that paints LineView blue while EntryView has focus and light
 * grey once focus leaves, and shows a clear button while editing on iOS 16 or later.
 */
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class SetupInputViewCell : ContentView
{
    public SetupInputViewCell()
    {
        InitializeComponent();
        EntryView.Focused += OnFocusEvent;
        EntryView.Unfocused += OnUnFocusEvent;

        // Other platforms and older iOS versions keep the entry's default clear-button setting.
        if (OperatingSystem.IsIOS() && OperatingSystem.IsIOSVersionAtLeast(16))
        {
#pragma warning disable CA1416
            EntryView.ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
#pragma warning restore CA1416
        }
    }

    private void OnFocusEvent(object sender, FocusEventArgs e)
    {
        LineView.BackgroundColor = SenseColors.BlueForeground;
    }

    private void OnUnFocusEvent(object sender, FocusEventArgs e)
    {
        LineView.BackgroundColor = SenseColors.LightGreyBackground;
    }
}
