using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense;

/// <summary>
/// One place to hear about exceptions nobody caught: those that end a thread and those of tasks
/// whose failure was never observed.
/// </summary>
public static class GlobalExceptionHandler
{
    public static event UnhandledExceptionEventHandler? UnhandledException;

    static GlobalExceptionHandler()
    {
        AppDomain.CurrentDomain.UnhandledException += (sender, args) => UnhandledException?.Invoke(sender, args);

        TaskScheduler.UnobservedTaskException += (sender, args) =>
        {
            UnhandledException?.Invoke(sender, new UnhandledExceptionEventArgs(args.Exception, false));
            args.SetObserved();
        };
    }
}
