// Stand-in for the phone browser's sign-in window that the interactive sign-in opens: a page with the user name and password fields, shown over the app until it is answered.
using Microsoft.Maui.Controls;

namespace SenseHost;

public static class SignInWindow
{
    private static readonly object Sync = new();
    private static (string Address, View Content)? _open;
    private static UiThread? _ui;

    /// <summary>The open sign-in window: its address and content (null when none is open).</summary>
    public static (string Address, View Content)? Open
    {
        get
        {
            lock (Sync)
            {
                return _open;
            }
        }
    }

    internal static void Attach(UiThread ui) => _ui = ui;

    /// <summary>
    /// Opens the sign-in page of <paramref name="address"/> and waits for the user: the user name and
    /// password typed when "Sign in" is tapped, or null when the window is closed (Cancel or back).
    /// </summary>
    public static Task<(string UserName, string Password)?> AskAsync(Uri address)
    {
        var ui = _ui ?? throw new InvalidOperationException("The host has not started.");
        var answer = new TaskCompletionSource<(string, string)?>(TaskCreationOptions.RunContinuationsAsynchronously);
        ui.Invoke(() =>
        {
            var userName = new Entry { Placeholder = "Email" };
            var password = new Entry { Placeholder = "Password", IsPassword = true };
            var signIn = new Button { Text = "Sign in" };
            var cancel = new Button { Text = "Cancel" };
            signIn.Clicked += (_, _) => Close(answer, (userName.Text ?? string.Empty, password.Text ?? string.Empty));
            cancel.Clicked += (_, _) => Close(answer, null);
            lock (Sync)
            {
                _open = (address.GetLeftPart(UriPartial.Path), new VerticalStackLayout { Children = { userName, password, signIn, cancel } });
            }
        });
        return answer.Task;
    }

    /// <summary>As <see cref="AskAsync"/>, waiting on the calling thread (which must not be the UI thread).</summary>
    public static (string UserName, string Password)? Ask(Uri address)
    {
        if (_ui?.IsUiThread == true)
        {
            throw new InvalidOperationException("The sign-in window cannot be waited for on the UI thread.");
        }

        return AskAsync(address).GetAwaiter().GetResult();
    }

    /// <summary>Closes the window as its close button does.</summary>
    internal static void Cancel()
    {
        if (Open?.Content is VerticalStackLayout { Children: [.., Button cancel] })
        {
            cancel.SendClicked();
        }
    }

    private static void Close(TaskCompletionSource<(string, string)?> answer, (string, string)? credentials)
    {
        lock (Sync)
        {
            _open = null;
        }

        answer.TrySetResult(credentials);
    }
}
