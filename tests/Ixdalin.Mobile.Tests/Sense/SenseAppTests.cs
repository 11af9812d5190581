/*
 * Boots the app in process without a phone. It builds the app through MauiProgram, registers
 * do-nothing proxies for the platform managers, creates the window and awaits the first
 * navigation. It then checks that every navigation name RegisterViews registers creates its page
 * type, bound to the matching view model. RegisteredPages collects those names by posing as a
 * container registry. PageFactory reuses the app's navigation service to build pages by name.
 * SensePlatform's module initializer sets the app info and dispatcher that this start needs.
 */
using System.Reflection;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Sense;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense;
using Ixdalin.Mobile.Sense.Managers;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;
using Ixdalin.Mobile.Sense.UI.Base;
using Microsoft.Extensions.DependencyInjection;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.UI.Walkthrough;

namespace Ixdalin.Mobile.Tests.Sense;

public class SenseAppTests
{
    [Fact]
    public async Task CreateMauiApp_StartsTheApp_AndEveryRegisteredPageResolvesWithItsViewModel()
    {
        var mauiApp = MauiProgram.CreateMauiApp();
        // The app object registered as IApplication must be the app's own App type.
        var app = Assert.IsType<App>(mauiApp.Services.GetRequiredService<IApplication>());

        // The phone's platform registers these managers; here any implementation will do.
        foreach (var platformManager in new[]
                 {
                     typeof(Core.Ui.Managers.IPopupPageManager), typeof(IPopupPageManager), typeof(IDeviceWifiSettingsManager),
                     typeof(IStatusBarManager), typeof(IDeviceLocationManager), typeof(IPdfManager), typeof(IAssetsManager),
                     typeof(IKeyboardManager), typeof(IDialogManager), typeof(IParentWindowLocatorService),
                 })
        {
            // Each manager becomes a proxy whose calls do nothing and return defaults, as
            // NoPlatform defines.
            ContainerLocator.Current.RegisterInstance(platformManager, DispatchProxy.Create(platformManager, typeof(NoPlatform)));
        }

        // Creating the window runs the app's start: the set-up and the first navigation, which
        // before the walkthrough has been shown is the walkthrough.
        ContainerLocator.Container.Resolve<ISettingsManager>().WalkthroughShown = false;
        // CreateWindow starts the app's set-up and begins navigation; the window must be a
        // PrismWindow to expose InitialNavigation.
        var window = Assert.IsType<PrismWindow>(((IApplication)app).CreateWindow(new ActivationState(new MauiContext(mauiApp.Services))));
        var start = await window.InitialNavigation;
        // On failure, the navigation's exception text becomes the assertion message.
        Assert.True(start.Success, start.Exception?.ToString());
        Assert.IsType<WalkthroughPage>(window.Page);

        var registeredPages = new RegisteredPages();
        registeredPages.RegisterViews();
        var pages = new PageFactory(ContainerLocator.Container);

        // The exact count makes any added or removed page registration fail here until the number
        // is updated.
        Assert.Equal(79, registeredPages.Count);
        foreach (var (name, pageType) in registeredPages)
        {
            var page = pages.Create(name);

            Assert.IsType(pageType, page);
            // Navigation pages carry no view model, so they are only type-checked.
            if (name.EndsWith("NavigationPage"))
            {
                Assert.Null(page.BindingContext);
                continue;
            }

            // For example, "DashboardPage" maps to "DashboardViewModel". SetupCountrySelectionPage
            // is the one name whose view model does not follow that rule.
            var expectedViewModel = name == "SetupCountrySelectionPage" ? "CountrySelectionViewModel" : name[..^"Page".Length] + "ViewModel";
            var viewModel = Assert.IsAssignableFrom<BaseViewModel>(page.BindingContext);
            Assert.Equal(expectedViewModel, viewModel.GetType().Name);
        }
    }

    /// <summary>The navigation names RegisterViews registers, with their page types.</summary>
    private sealed class RegisteredPages : Dictionary<string, Type>, IContainerRegistry
    {
        /// <summary>
        /// Only named registrations are recorded. A name registered twice makes Dictionary.Add
        /// throw, which fails the test.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Add(name, to);
            return this;
        }

        /// <summary>
        /// The other registrations are ignored and report nothing registered, so RegisterViews runs
        /// through unchanged.
        /// </summary>
        public IContainerRegistry RegisterInstance(Type type, object instance) => this;
        public IContainerRegistry RegisterSingleton(Type from, Type to) => this;
        public IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factoryMethod) => this;
        public IContainerRegistry Register(Type from, Type to) => this;
        public IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod) => this;
        public bool IsRegistered(Type type) => false;
        public bool IsRegistered(Type type, string name) => false;
    }

    /// <summary>The app's navigation service, used only to create a page from its navigation name.</summary>
    private sealed class PageFactory(IContainerProvider container)
        : CustomPageNavigationService(container, null!, container.Resolve<IEventAggregator>(), new PageAccessor())
    {
        /// <summary>
        /// Exposes the inherited CreatePageFromSegment, which resolves the page and its view model
        /// from the container.
        /// </summary>
        public Page Create(string name) => CreatePageFromSegment(name);
    }

    public class NoPlatform : DispatchProxy
    {
        /// <summary>
        /// A Task return gets a completed task, and a value type gets its default (false for bool,
        /// 0 for int). Everything else gets null, including strings and Task&lt;T&gt;.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) =>
            targetMethod!.ReturnType == typeof(Task) ? Task.CompletedTask
            : targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType)
            : null;
    }
}
