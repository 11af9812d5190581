namespace Ixdalin.Mobile.Sense.Constants
{
    /// <summary>
    /// Sizes shared by several pages.
    /// </summary>
    public static class UIConstants
    {
        public const double ToolbarItemIconSize = 24;
    }
}
