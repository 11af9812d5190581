// Stand-in for CommunityToolkit.Maui: the event arguments of a popup opening and closing.
namespace CommunityToolkit.Maui.Core;

public class PopupOpenedEventArgs : EventArgs
{
}

public class PopupClosedEventArgs : EventArgs
{
    public PopupClosedEventArgs(object? result, bool wasDismissedByTappingOutsideOfPopup)
    {
        Result = result;
        WasDismissedByTappingOutsideOfPopup = wasDismissedByTappingOutsideOfPopup;
    }

    public object? Result { get; }

    public bool WasDismissedByTappingOutsideOfPopup { get; }
}
