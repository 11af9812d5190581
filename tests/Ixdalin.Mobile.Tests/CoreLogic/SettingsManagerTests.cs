using Ixdalin.Mobile.Core.Logic.Managers;

namespace Ixdalin.Mobile.Tests.CoreLogic;

public class SettingsManagerTests
{
    [Fact]
    public void Values_SurviveARoundTripThroughPreferences()
    {
        var writer = new SettingsManager();
        writer.SetSettingValue("settings_test_bool", true);
        writer.SetSettingValue("settings_test_string", "abc");
        writer.SetSettingValue("settings_test_int", 42);
        writer.WalkthroughShown = true;

        var reader = new SettingsManager();
        Assert.True(reader.GetSettingValue("settings_test_bool", false));
        Assert.Equal("abc", reader.GetSettingValue<string>("settings_test_string"));
        Assert.Equal(42, reader.GetSettingValue<int>("settings_test_int", 0));
        Assert.Equal(7, reader.GetSettingValue("settings_test_absent", 7));
        Assert.True(reader.WalkthroughShown);
    }
}
