namespace Ixdalin.Mobile.Core.Ui.UI.Settings
{
    // Tracking changes with Yes/No/Back options (See ConfirmationDialogService)
    public enum ETrackChangesUpdateResult
    {
        NoChangesSaved, // The user choose to leave the page without affecting the values (see ConfirmationDialogService.BackButtonTapped)
        Success, // The user choose to update the values and the update succeed
        Fail // The user choose to update the values and the update failed
    }
}
