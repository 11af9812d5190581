/*
 * Serves as the base for settings screens that track edits before closing. The close command
 * always navigates back modally. When the list is not empty and the subclass reports changed
 * values, it first asks whether to save. Choosing Save runs the subclass's ExecuteUpdates. The
 * screen closes directly only on success; on failure it closes after an error is shown.
 */
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;

namespace Ixdalin.Mobile.Sense.UI.Settings;

internal abstract class SettingsBaseViewModelTrackChanges : SettingsBaseViewModel
{
    #region Properties

    public ICommand CommandClose { get; }

    #endregion

    #region Constructor

    internal SettingsBaseViewModelTrackChanges(ISettingsBaseViewModelDependencyContainer dependencyContainer) :
        base(dependencyContainer)
    {
        CommandClose = new LockedAsyncCommand(OnCloseAsync);
    }

    #endregion

    #region Command methods

    protected async Task OnCloseAsync()
    {
        // The same modal, animated parameters are used on every exit path below.
        var navigationParameters = new NavigationParameters
        {
            { "useModalNavigation", true },
            { "animated", true }
        };

        //is empty list -> no values -> no choice between saving or discarding
        if (IsEmptyList)
        {
            await NavigationService.GoBackAsync(navigationParameters);
            return;
        }

        //values are not changed -> no need to save or discard
        if (!ValuesChanged())
        {
            await NavigationService.GoBackAsync(navigationParameters);
            return;
        }

        //Check if values need to be saved or discarded
        var executeUpdate = await DisplaySaveAdjustmentsAlert();

        if (!executeUpdate)
        {
            await NavigationService.GoBackAsync(navigationParameters);
            return;
        }

        // IsBusy is set by hand rather than through ExecuteSafelyAsync, so a failed update reaches
        // the error handling below instead of turning the list empty.
        IsBusy = true;
        var updateSuccess = await ExecuteUpdates();
        IsBusy = false;

        if (updateSuccess)
        {
            await NavigationService.GoBackAsync(navigationParameters);
            return;
        }

        // Going back is passed as a callback, so the screen closes only when the error has been
        // handled.
        HandleError(null, "E9500", null, async () => { await NavigationService.GoBackAsync(navigationParameters); }); // update error
    }

    /// <summary>
    /// Called only when the list is not empty. ExecuteUpdates must return true for the screen to
    /// close without an error.
    /// </summary>
    protected abstract bool ValuesChanged();
    protected abstract Task<bool> ExecuteUpdates();


    #endregion
}
