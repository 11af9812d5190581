/*
 * Shows a non-cancelable Android alert with accept and cancel buttons over the current activity
 * and exposes the user's choice as an awaitable bool. The task completes from the button
 * callbacks: true for accept, false for cancel.
 */
using Android.App;
using Android.Content;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Core.Ui.Managers;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class DialogManagerAndroid : IDialogManager
    {
        public Task<bool> ShowConfirmationDialog(string title, string message, string acceptButton, string cancelButton)
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

            var builder = new AlertDialog.Builder(Platform.CurrentActivity);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // Because the dialog is not cancelable, back or an outside tap cannot close it without
            // completing the task; only the two buttons finish it.
            builder.SetCancelable(false);
            builder.SetPositiveButton(acceptButton, (senderAlert, args) =>
            {
                taskCompletionSource.SetResult(true);
            });
            builder.SetNegativeButton(cancelButton, (senderAlert, args) =>
            {
                taskCompletionSource.SetResult(false);
            });

            var alert = builder.Create();
            alert.Show();

            return taskCompletionSource.Task;
        }
    }
}
