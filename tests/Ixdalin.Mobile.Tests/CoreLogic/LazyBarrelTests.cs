/*
 * Tests that LazyBarrel entries expire, still give their data after expiring, and disappear after
 * Empty.
 */
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;

namespace Ixdalin.Mobile.Tests.CoreLogic;

public class LazyBarrelTests
{
    [Fact]
    public void Entries_ExpireAfterTheirTimeAndEmptyRemovesThem()
    {
        // ApplicationId is set before Current is read.
        LazyBarrel.ApplicationId = "Tests.Barrel";
        var barrel = LazyBarrel.Current;

        barrel.Add("barrel_countries", new List<string> { "BE", "NL" }, TimeSpan.FromHours(1));
        // A negative lifetime makes the entry expired as soon as it is added.
        barrel.Add("barrel_devices/1", 5, TimeSpan.FromSeconds(-1));

        Assert.False(barrel.IsExpired("barrel_countries"));
        Assert.Equal(["BE", "NL"], barrel.Get<List<string>>("barrel_countries"));
        // An expired entry still exists and still gives its data.
        Assert.True(barrel.Exists("barrel_devices/1"));
        Assert.True(barrel.IsExpired("barrel_devices/1"));
        Assert.Equal(5, barrel.Get<int>("barrel_devices/1"));

        barrel.Empty("barrel_countries", "barrel_devices/1");

        Assert.False(barrel.Exists("barrel_countries"));
        // A key that is no longer present counts as expired, and Get returns null for it.
        Assert.True(barrel.IsExpired("barrel_countries"));
        Assert.Null(barrel.Get<List<string>>("barrel_countries"));
    }
}
