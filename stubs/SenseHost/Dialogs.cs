// Stand-in for the phone's dialogs and popup windows: the alerts and popups open over the app, in the order they were opened.
using CommunityToolkit.Maui.Views;

namespace SenseHost;

/// <summary>An alert waiting for the user: the accept button (if any) answers true, the cancel button false.</summary>
public sealed class HostAlert(string title, string? message, string? acceptButton, string cancelButton)
{
    private readonly TaskCompletionSource<bool> _answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public string Title { get; } = title;

    public string? Message { get; } = message;

    public string? AcceptButton { get; } = acceptButton;

    public string CancelButton { get; } = cancelButton;

    public Task<bool> Result => _answer.Task;

    internal void Answer(bool accepted) => _answer.TrySetResult(accepted && AcceptButton is not null);
}

/// <summary>The open alerts; the last one opened is on top and is answered first.</summary>
public static class HostAlerts
{
    private static readonly List<HostAlert> Open = [];

    public static HostAlert? Top
    {
        get
        {
            lock (Open)
            {
                return Open.Count > 0 ? Open[^1] : null;
            }
        }
    }

    public static Task<bool> Show(string title, string? message, string? acceptButton, string cancelButton)
    {
        var alert = new HostAlert(title, message, acceptButton, cancelButton);
        lock (Open)
        {
            Open.Add(alert);
        }

        return alert.Result;
    }

    public static void Answer(HostAlert alert, bool accepted)
    {
        lock (Open)
        {
            Open.Remove(alert);
        }

        alert.Answer(accepted);
    }
}

/// <summary>The open popups (every popup shown, see Popup.Shown); a popup leaves the list when it closes.</summary>
public static class HostPopups
{
    private static readonly List<Popup> Open = [];

    public static Popup? Top
    {
        get
        {
            lock (Open)
            {
                return Open.LastOrDefault(popup => popup.IsOpen);
            }
        }
    }

    public static void Opened(Popup popup)
    {
        lock (Open)
        {
            Open.Remove(popup);
            Open.Add(popup);
        }

        popup.Closed += (_, _) =>
        {
            lock (Open)
            {
                Open.Remove(popup);
            }
        };
    }
}
