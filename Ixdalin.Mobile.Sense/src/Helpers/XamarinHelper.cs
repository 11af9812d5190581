using System.Windows.Input;
using Color = Microsoft.Maui.Graphics.Color;

namespace Ixdalin.Mobile.Sense.Helpers;

public static class XamarinHelper
{
    /// <summary>
    ///     Execute the command only when possible
    /// </summary>
    public static void ExecuteCommand(ICommand command, object parameter = null)
    {
        // A null command, or one that refuses the parameter, is skipped without error.
        if (command != null && command.CanExecute(parameter))
            command.Execute(parameter);
    }
    
    /// <summary>
    /// Gets the color in its hex string representation (ARGB)
    /// </summary>
    public static string GetHexString(this Color color)
    {
        // Channels run from 0 to 1 and are truncated, not rounded: 0.5 becomes 127 (7F).
        var red = (int)(color.Red * 255);
        var green = (int)(color.Green * 255);
        var blue = (int)(color.Blue * 255);
        var alpha = (int)(color.Alpha * 255);
        // Alpha comes first, so opaque red gives "#FFFF0000".
        var hex = $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";

        return hex;
    }
}
