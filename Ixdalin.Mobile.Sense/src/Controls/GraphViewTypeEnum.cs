namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// Where a graph is shown: the small dashboard graph or the history page.
/// </summary>
public enum GraphViewTypeEnum
{
    Dashboard,
    History,
}
