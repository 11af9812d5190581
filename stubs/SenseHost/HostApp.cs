// Stand-in for the phone's activity that hosts the app: it builds the MAUI app, creates its window and runs the first navigation, as MainApplication and the platform do.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;

namespace SenseHost;

public sealed class HostApp
{
    private HostApp(UiThread ui, MauiApp mauiApp, Window window)
    {
        Ui = ui;
        MauiApp = mauiApp;
        Window = window;
    }

    public UiThread Ui { get; }

    public MauiApp MauiApp { get; }

    public Window Window { get; }

    /// <summary>
    /// On the UI thread: builds the app with <paramref name="createMauiApp"/>, lets
    /// <paramref name="registerPlatform"/> add the platform's services to the app's container, creates
    /// the window (whose first navigation starts then) and tells it it was created and activated. Returns
    /// when the first navigation has ended; a failed one is written to <paramref name="output"/>.
    /// </summary>
    public static async Task<HostApp> StartAsync(UiThread ui, Func<MauiApp> createMauiApp, Action<IContainerRegistry> registerPlatform, TextWriter output)
    {
        SignInWindow.Attach(ui);
        PageDialogService.AlertRequested += (_, alert) =>
            HostAlerts.Show(alert.Title, alert.Message, alert.AcceptButton, alert.CancelButton)
                .ContinueWith(answer => alert.Answer(answer.Result), TaskScheduler.Default);

        var start = new TaskCompletionSource<(HostApp, Task<INavigationResult>)>(TaskCreationOptions.RunContinuationsAsynchronously);
        ui.Dispatch(() =>
        {
            try
            {
                var mauiApp = createMauiApp();

                // The event aggregator keeps the context it is created on for its UI-thread subscribers.
                ContainerLocator.Container.Resolve(typeof(IEventAggregator));
                registerPlatform(ContainerLocator.Current);

                // MAUI's own animation clock (no platform here) fires on the thread pool, racing the UI thread's
                // animations; as on the phone its ticks run on the UI thread.
                var ticker = mauiApp.Services.GetRequiredService<Microsoft.Maui.Animations.IAnimationManager>().Ticker;
                var fire = ticker.Fire;
                ticker.Fire = () => ui.DispatchAnimationTick(fire!);

                var context = new MauiContext(mauiApp.Services);
                var application = mauiApp.Services.GetRequiredService<IApplication>();
                // Elements not yet on a page (a popup's content) find the animation manager through the application;
                // as on the phone it has its handler before its window is created, so the first page can animate when it appears.
                var applicationHandler = new ApplicationHandler();
                applicationHandler.SetMauiContext(context);
                ((Application)application).Handler = applicationHandler;
                var window = (Window)application.CreateWindow(new ActivationState(context));
                var handler = new WindowHandler();
                handler.SetMauiContext(context);
                window.Handler = handler;
                ((IWindow)window).Created();
                ((IWindow)window).Activated();

                var navigation = window is PrismWindow prismWindow ? prismWindow.InitialNavigation : Task.FromResult<INavigationResult>(new NavigationResult());
                start.SetResult((new HostApp(ui, mauiApp, window), navigation));
            }
            catch (Exception e)
            {
                start.SetException(e);
            }
        });

        var (host, initialNavigation) = await start.Task;
        var result = await initialNavigation;
        if (!result.Success)
        {
            output.WriteLine($"[host] the first navigation failed: {result.Exception}");
        }

        return host;
    }

    /// <summary>Reads the screen on the UI thread.</summary>
    public Screen ReadScreen() => Ui.Invoke(() => Screen.Read(Window));

    /// <summary>The platform side of the window; the window needs one for its animations.</summary>
    private sealed class WindowHandler() : ElementHandler<Window, object>(ElementHandler.ElementMapper)
    {
        protected override object CreatePlatformElement() => new();
    }

    /// <summary>The platform side of the application.</summary>
    private sealed class ApplicationHandler() : ElementHandler<Application, object>(ElementHandler.ElementMapper)
    {
        protected override object CreatePlatformElement() => new();
    }
}
