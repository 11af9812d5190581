/*
 * Holds the current app and configuration in app-wide static properties; ShareableLogger reads App
 * to build its email subject.
 */
using Ixdalin.Mobile.Core.Ui.Models;
using Ixdalin.Mobile.Core.Ui.Models.Enums;


namespace Ixdalin.Mobile.Core.Ui.Utils;

public static class IxdalinEnvironment 
{
    public static AppEnum App { get; set; }
    public static ConfigurationEnum Configuration { get; set; }

    public static void SetApp(AppEnum app)
    {
        App = app;
    }

    public static void SetConfiguration(ConfigurationEnum configuration)
    {
        Configuration = configuration;
    }
}
