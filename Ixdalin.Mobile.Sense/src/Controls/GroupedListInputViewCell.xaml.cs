using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class GroupedListInputViewCell
{
    /// <summary>
    /// Code-behind for the input cell; the Entry binds Value two-way, so edits flow back to the
    /// bound item without extra handlers.
    /// </summary>
    public GroupedListInputViewCell()
    {
        InitializeComponent();

        //Setting the ClearButtonVisibility to 'WhileEditing' will open Auto-Fill give suggestions toolbar upon InputView focus
        if (OperatingSystem.IsIOS() && OperatingSystem.IsIOSVersionAtLeast(16))
            EntryView.ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
    }
}
