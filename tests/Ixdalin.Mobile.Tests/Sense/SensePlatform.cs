/*
 * Sets, once when the test assembly loads, the MAUI statics that the app's start reads. It sets
 * the current AppInfo through reflection on its non-public SetCurrent, and a dispatcher provider
 * whose dispatcher runs work inline on the calling thread. Delayed work and timers are the
 * exception: they run later as thread-pool callbacks, on other threads.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;

namespace Ixdalin.Mobile.Tests.Sense;

/// <summary>
/// What the app's start needs from the phone's platform beyond TestPlatform: the app's name and
/// version, which VersionTracking records (MAUI sets it only through the internal
/// AppInfo.SetCurrent), and a dispatcher for the bindings, which here runs the work at once.
/// </summary>
internal static class SensePlatform
{
    /// <summary>
    /// A module initializer runs before any code in this assembly, so before every test.
    /// </summary>
    [ModuleInitializer]
    internal static void Install()
    {
        // Reflection is needed because SetCurrent is non-public and static.
        typeof(AppInfo).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [new TestAppInfo()]);
        DispatcherProvider.SetCurrent(new ImmediateDispatcherProvider());
    }

    private sealed class ImmediateDispatcherProvider : IDispatcherProvider
    {
        private readonly ImmediateDispatcher _dispatcher = new();
        public IDispatcher GetForCurrentThread() => _dispatcher;
    }

    private sealed class ImmediateDispatcher : IDispatcher
    {
        /// <summary>
        /// False tells callers to run work directly instead of dispatching it.
        /// </summary>
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            // Returns at once; the action runs on a thread-pool thread after the delay.
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer() => new ThreadPoolTimer();
    }

    private sealed class ThreadPoolTimer : IDispatcherTimer
    {
        private Timer? _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer is not null;
        public event EventHandler? Tick;

        /// <summary>
        /// ??= makes Start do nothing while a timer exists. A one-shot timer gets an infinite
        /// period and stops itself before raising Tick.
        /// </summary>
        public void Start() => _timer ??= new Timer(_ =>
        {
            if (!IsRepeating) Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    private sealed class TestAppInfo : IAppInfo
    {
        public string PackageName => "Ixdalin.Mobile.Tests";
        public string Name => "Sense";
        public string VersionString => Version.ToString();
        /// <summary>
        /// The version comes from the test assembly.
        /// </summary>
        public Version Version { get; } = typeof(SensePlatform).Assembly.GetName().Version!;
        public string BuildString => Version.Build.ToString();
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        public void ShowSettingsUI() => throw new NotSupportedException("There are no settings to show in a test.");
    }
}
