/*
 * Reports every unhandled exception raised through the global handler to an analytics logger as a
 * fatal error. The logger is resolved from the Prism container on first use and then reused.
 */
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers.Firebase;
using Ixdalin.Mobile.Sense.Styles;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sense;

public partial class App : Application
{
    private IAnalyticsLogger? _analyticsLogger;
    /// <summary>
    /// The ??= operator resolves the logger once, on the first error, and caches it in
    /// _analyticsLogger for later calls.
    /// </summary>
    private IAnalyticsLogger AnalyticsLogger => _analyticsLogger ??= Prism.Ioc.ContainerLocator.Container.Resolve<IAnalyticsLogger>();

    public App()
    {
        InitializeComponent();

        // Subscribe to the global exception handler
        GlobalExceptionHandler.UnhandledException += GlobalExceptionHandler_UnhandledException;

    }

    private void GlobalExceptionHandler_UnhandledException(object? sender, UnhandledExceptionEventArgs e)
    {
        var eventProperties = new Dictionary<string, object>
        {
            { "isFatal", true } // Fatal flag set to true
        };

        // Get the exception from args
        var ex = e.ExceptionObject as Exception;

        // Log the error
        AnalyticsLogger.TrackError(ex, eventProperties);
    }
}
