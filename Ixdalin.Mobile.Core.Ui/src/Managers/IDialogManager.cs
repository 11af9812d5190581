/*
 * Contract for a confirmation dialog with accept and cancel buttons whose task yields a bool
 * answer.
 */
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IDialogManager
    {
        Task<bool> ShowConfirmationDialog(string title, string message, string acceptButton, string cancelButton);
    }
}
