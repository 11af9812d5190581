/*
 * Starts the Android app in light mode and, when MAUI asks for the app, sets up the global Serilog
 * logger before handing off to MauiProgram.CreateMauiApp, so logging done while the app is built
 * already reaches its sinks.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Prism;
using Prism.Ioc;
using Prism.DryIoc;
using System;

using AndroidX.AppCompat.App;
using Microsoft.Maui;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Sense.Platforms.Android.Util;
using Serilog;
using Serilog.Sinks.Async;
using Serilog.Events;
using Microsoft.Maui.Hosting;

namespace Ixdalin.Mobile.Sense
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(nint handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
            // Pins the app to the light theme whatever the system dark-mode setting is.
            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;
        }

        protected override MauiApp CreateMauiApp()
        {
            InitializeSerilog();
            return MauiProgram.CreateMauiApp();
        }

        private void InitializeSerilog()
        {
            // The async wrappers keep log calls from waiting on Logcat or disk output; the file
            // rolls daily or at the size limit, and only 31 files are kept.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.Async(a => a.AndroidLog(Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "[{Level}] {Message:l}{NewLine:l}{Exception:l}"))
                .WriteTo.Async(a => a.File(LoggingConstants.LogFile,
                    Serilog.Events.LogEventLevel.Verbose,
                    fileSizeLimitBytes: LoggingConstants.LogFileSizeInBytes,
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 31))
                .CreateLogger();
        }
    }
}
