/*
 * Extends the shared view-model container with an IDialogManager behind
 * ISettingsBaseViewModelTrackChangesDependencyContainer. The constructor hands the five shared
 * services to the base unchanged and keeps only the dialog manager itself. Its parameters follow
 * the base order, with the dialog manager placed before the logger.
 */
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Core.Ui.Mvvm
{
    /// <summary>
    /// The shared view-model services plus the dialog manager that asks about unsaved changes.
    /// </summary>
    public class SettingsBaseViewModelTrackChangesDependencyContainer : BaseViewModelDependencyContainer, ISettingsBaseViewModelTrackChangesDependencyContainer
    {
        public SettingsBaseViewModelTrackChangesDependencyContainer(INavigationService navigationService, II18nManager i18NManager, IPopupPageManager popupPageManager, IPageDialogService pageDialogService, IDialogManager dialogManager, ILogger logger) : base(navigationService, i18NManager, popupPageManager, pageDialogService, logger)
        {
            DialogManager = dialogManager;
        }

        public IDialogManager DialogManager { get; }
    }
}
