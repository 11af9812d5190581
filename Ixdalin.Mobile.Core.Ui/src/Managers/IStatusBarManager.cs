/*
 * Contract for switching the status bar to a light or dark theme, with an optional dark background
 * colour, and for holding a toolbar object.
 */
using Microsoft.Maui.Graphics;
namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IStatusBarManager
    {
        object Toolbar { get; set; }

        void SetLightTheme();

        void SetDarkTheme(Color backgroundColor = null);
    }
}
