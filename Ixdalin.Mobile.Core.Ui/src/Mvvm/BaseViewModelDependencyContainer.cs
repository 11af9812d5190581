/*
 * Gathers the navigation, translation, popup, page-dialog and logging services behind
 * IBaseViewModelDependencyContainer. The constructor stores each reference exactly as given, so a
 * null argument stays null. The get-only properties return those same instances, so what the
 * container exposes never changes after construction.
 */
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Core.Ui.Mvvm
{
    /// <summary>
    /// Holds the services that view models share; it only keeps the references it is given.
    /// </summary>
    public class BaseViewModelDependencyContainer : IBaseViewModelDependencyContainer
    {
        public BaseViewModelDependencyContainer(INavigationService navigationService, II18nManager i18NManager, IPopupPageManager popupPageManager, IPageDialogService pageDialogService, ILogger logger)
        {
            NavigationService = navigationService;
            I18NManager = i18NManager;
            PopupPageManager = popupPageManager;
            PageDialogService = pageDialogService;
            Logger = logger;
        }

        public INavigationService NavigationService { get; }
        public II18nManager I18NManager { get; }
        public IPopupPageManager PopupPageManager { get; }
        public IPageDialogService PageDialogService { get; }
        public ILogger Logger { get; }
    }
}
