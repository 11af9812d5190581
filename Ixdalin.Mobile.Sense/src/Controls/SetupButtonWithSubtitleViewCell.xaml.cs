/*
 * Code-behind for a compiled XAML content view, whose constructor only builds the elements
 * declared in its paired markup.
 */
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;



[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupButtonWithSubtitleViewCell : ContentView
{
    public SetupButtonWithSubtitleViewCell()
    {
        InitializeComponent();
    }
}
