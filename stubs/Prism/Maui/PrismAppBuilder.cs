// Stand-in for Prism.Maui's app builder: UsePrism on MauiAppBuilder, the container registrations and the first navigation when the window is created.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Prism.Common;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

namespace Prism;

public sealed class PrismAppBuilder
{
    private readonly IContainerExtension _container;

    internal PrismAppBuilder(IContainerExtension container)
    {
        _container = container;
    }

    internal Func<INavigationService, Task<INavigationResult>>? CreateWindowNavigation { get; private set; }

    /// <summary>Runs the registrations now, after Prism's own (so they can replace them).</summary>
    public PrismAppBuilder RegisterTypes(Action<IContainerRegistry> registerTypes)
    {
        registerTypes(_container);
        return this;
    }

    /// <summary>The first navigation, run with a navigation service of the window when MAUI creates the window.</summary>
    public PrismAppBuilder CreateWindow(Func<INavigationService, Task<INavigationResult>> navigate)
    {
        CreateWindowNavigation = navigate;
        return this;
    }
}

public static class PrismAppExtensions
{
    /// <summary>
    /// Makes a container the application's (ContainerLocator), registers Prism's services in it
    /// (IEventAggregator, INavigationService, IPageDialogService, IPageAccessor, IApplication), lets
    /// <paramref name="configurePrism"/> add the app's registrations and first navigation, and adds the
    /// window creator that MAUI's Application.CreateWindow asks for the window.
    /// </summary>
    public static MauiAppBuilder UsePrism(this MauiAppBuilder builder, Action<PrismAppBuilder> configurePrism)
    {
        var container = new DryIocContainerExtension();
        ContainerLocator.SetContainerExtension(container);
        container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
        container.Register(typeof(INavigationService), typeof(PageNavigationService));
        container.Register(typeof(IPageDialogService), typeof(PageDialogService));
        container.Register(typeof(IPageAccessor), typeof(PageAccessor));
        container.Register(typeof(IApplication), _ => Application.Current!);

        var prismAppBuilder = new PrismAppBuilder(container);
        configurePrism(prismAppBuilder);
        builder.Services.AddSingleton<IWindowCreator>(new PrismWindowCreator(container, prismAppBuilder.CreateWindowNavigation));
        return builder;
    }

    private sealed class PrismWindowCreator : IWindowCreator
    {
        private readonly IContainerProvider _container;
        private readonly Func<INavigationService, Task<INavigationResult>>? _navigate;

        public PrismWindowCreator(IContainerProvider container, Func<INavigationService, Task<INavigationResult>>? navigate)
        {
            _container = container;
            _navigate = navigate;
        }

        /// <summary>The window starts empty; the first navigation sets its page (at once unless a page initialises asynchronously).</summary>
        public Window CreateWindow(Application app, IActivationState? activationState)
        {
            var window = new PrismWindow();
            PrismWindow.Creating = window;
            if (_navigate is not null)
            {
                window.InitialNavigation = _navigate((INavigationService)_container.Resolve(typeof(INavigationService)));
            }

            return window;
        }
    }
}
