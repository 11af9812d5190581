/*
 * Adds a dialog manager and a second II18nManager reference to the base service bundle and passes
 * the shared services to the base constructor. Through the using alias, IPopupPageManager here
 * names the Sense.Managers type.
 */
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;

namespace Ixdalin.Mobile.Sense.DependencyContainers;

public class SettingsBaseViewModelDependencyContainer : BaseViewModelDependencyContainer, ISettingsBaseViewModelDependencyContainer
{
    /// <summary>
    /// The first translation manager parameter fills the inherited I18NManager and the last one
    /// fills I18nManager here, so the two properties can hold different instances.
    /// </summary>
    public SettingsBaseViewModelDependencyContainer(INavigationService navigationService, II18nManager i18NManager, IPopupPageManager popupPageManager, IPageDialogService pageDialogService, IDialogManager dialogManager, ILogger logger, II18nManager i18nManager) : base(navigationService, i18NManager, popupPageManager, pageDialogService, logger)
    {
        DialogManager = dialogManager;
        I18nManager = i18nManager;
    }

    public IDialogManager DialogManager { get; }
    public II18nManager I18nManager { get; }
}
