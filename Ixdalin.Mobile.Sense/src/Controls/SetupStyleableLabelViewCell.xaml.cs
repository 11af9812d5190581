/*
 * A content view whose constructor just loads the layout declared in its XAML markup.
 */
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class SetupStyleableLabelViewCell : ContentView
{
    public SetupStyleableLabelViewCell()
    {
        InitializeComponent();
    }
}
