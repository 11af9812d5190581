// Stand-in for Prism.Services.IPageDialogService: alerts shown over the current page.
namespace Prism.Services;

public interface IPageDialogService
{
    /// <summary>An alert with two buttons; true when the accept button is chosen.</summary>
    Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

    /// <summary>An alert with one button; completes when it is dismissed.</summary>
    Task DisplayAlertAsync(string title, string message, string cancelButton);
}
