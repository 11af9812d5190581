/*
 * Extension methods on Prism's IContainerRegistry that put the core services and the base
 * view-model dependency containers into the app's container. RegisterCoreServices takes the
 * language list and a resource assembly type because it builds the i18n manager itself instead of
 * letting the container create it.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Mvvm;
using Prism.Ioc;

namespace Ixdalin.Mobile.Core.Ui;

/// <summary>
/// Dependency registration class.
/// </summary>
public static class ContainerRegistration
{
    /// <summary>
    /// Register core services.
    /// </summary>
    /// <param name="containerRegistry"></param>
    /// <param name="availableLanguages"></param>
    /// <param name="resourceAssemblyType"></param>
    public static void RegisterCoreServices(this IContainerRegistry containerRegistry, string[] availableLanguages, Type resourceAssemblyType)
    {
        // The manager is created here, before the container resolves anything, and registered as a
        // ready instance, so every request for II18nManager gets this same object.
        var i18nManager = new I18nManager(availableLanguages, resourceAssemblyType);
        containerRegistry.RegisterInstance(typeof(II18nManager), i18nManager);
        
        containerRegistry.RegisterSingleton<IAppManager, AppManager>();
        containerRegistry.RegisterSingleton<IUrlManager, UrlManager>();
    }

    /// <summary>
    /// Register the base view-model dependency containers.
    /// </summary>
    /// <param name="containerRegistry"></param>
    public static void RegisterCoreDependencyContainers(this IContainerRegistry containerRegistry)
    {
        // Register without Singleton gives a new container object on each resolve, so view models
        // do not share these dependency holders.
        containerRegistry.Register<IBaseViewModelDependencyContainer, BaseViewModelDependencyContainer>();
        containerRegistry.Register<ISettingsBaseViewModelTrackChangesDependencyContainer, SettingsBaseViewModelTrackChangesDependencyContainer>();
    }
}
