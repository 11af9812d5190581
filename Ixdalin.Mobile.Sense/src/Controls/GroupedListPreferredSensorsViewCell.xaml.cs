/*
 * Code-behind whose constructor only builds the cell's XAML-declared layout.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public partial class GroupedListPreferredSensorsViewCell
{
    public GroupedListPreferredSensorsViewCell()
    {
        InitializeComponent();
    }
}
