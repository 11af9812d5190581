// Stand-in for Plugin.Firebase: start-up of Firebase for the app's activity (there is no activity here; the call is recorded).
namespace Plugin.Firebase.Core.Platforms.Android;

public static class CrossFirebase
{
    public static bool IsInitialized { get; private set; }

    public static void Initialize(object activity) => IsInitialized = true;
}
