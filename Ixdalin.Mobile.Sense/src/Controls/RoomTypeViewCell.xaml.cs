namespace Ixdalin.Mobile.Sense.Controls;

using Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Room Type item to show in a list of rooms
/// </summary>
public partial class RoomTypeViewCell : ViewCell
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public RoomTypeViewCell() 
    {
        // Builds the XAML row; its tap command, parameter, icon, name and subtitle all come from
        // the binding context, so that object must supply them.
        InitializeComponent();
    }
}
