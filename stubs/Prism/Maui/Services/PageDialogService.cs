// Stand-in for Prism.Services.PageDialogService: alerts over the current page, answered by whatever shows them.
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Prism.Common;
using Prism.Navigation;

namespace Prism.Services;

/// <summary>
/// Each alert is raised as <see cref="AlertRequested"/> with the page it is shown over (the service's own
/// page, else the page visible in the application's window); the alert's task completes when it is answered.
/// MAUI's own Page.DisplayAlertAsync needs a platform to answer it, which plain net10.0 has not.
/// </summary>
public class PageDialogService : IPageDialogService
{
    private readonly IApplication _application;
    private readonly IPageAccessor _pageAccessor;

    public PageDialogService(IApplication application, IPageAccessor pageAccessor)
    {
        _application = application;
        _pageAccessor = pageAccessor;
    }

    /// <summary>Raised for every alert; the one who shows it calls <see cref="PageDialogAlert.Answer"/>.</summary>
    public static event EventHandler<PageDialogAlert>? AlertRequested;

    public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
        Request(title, message, acceptButton, cancelButton);

    public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
        Request(title, message, null, cancelButton);

    private Task<bool> Request(string title, string message, string? acceptButton, string cancelButton)
    {
        var alert = new PageDialogAlert(GetCurrentPage(), title, message, acceptButton, cancelButton);
        AlertRequested?.Invoke(this, alert);
        return alert.Result;
    }

    private Page? GetCurrentPage()
    {
        if (_pageAccessor.Page is not null)
        {
            return _pageAccessor.Page;
        }

        var root = PageUtilities.GetRootPage(_application);
        var modals = root?.Navigation.ModalStack;
        return PageUtilities.GetVisiblePage(modals is { Count: > 0 } ? modals[^1] : root);
    }
}

/// <summary>One alert waiting for its answer.</summary>
public sealed class PageDialogAlert
{
    private readonly TaskCompletionSource<bool> _answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

    internal PageDialogAlert(Page? page, string title, string message, string? acceptButton, string cancelButton)
    {
        Page = page;
        Title = title;
        Message = message;
        AcceptButton = acceptButton;
        CancelButton = cancelButton;
    }

    public Page? Page { get; }

    public string Title { get; }

    public string Message { get; }

    /// <summary>Null for an alert with only the cancel button.</summary>
    public string? AcceptButton { get; }

    public string CancelButton { get; }

    public Task<bool> Result => _answer.Task;

    /// <summary>Answers the alert: true for the accept button, false for the cancel button. Later answers are ignored.</summary>
    public void Answer(bool accepted) => _answer.TrySetResult(accepted && AcceptButton is not null);
}
