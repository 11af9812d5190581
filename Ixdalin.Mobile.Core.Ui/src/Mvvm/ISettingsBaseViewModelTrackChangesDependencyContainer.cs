/*
 * Extends the base view model container with a dialog manager for confirmation dialogs.
 */
using Ixdalin.Mobile.Core.Ui.Managers;

namespace Ixdalin.Mobile.Core.Ui.Mvvm
{
    public interface ISettingsBaseViewModelTrackChangesDependencyContainer : IBaseViewModelDependencyContainer
    {
        IDialogManager DialogManager { get; }
    }
}
