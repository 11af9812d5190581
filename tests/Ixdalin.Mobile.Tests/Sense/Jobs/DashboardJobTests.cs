using Newtonsoft.Json.Linq;

namespace Ixdalin.Mobile.Tests.Sense.Jobs;

// One host at a time: each runs the app, the device and the cloud.
[Collection("Sense jobs")]
public class DashboardJobTests
{
    [Fact]
    public async Task Dashboard_SwitchesBetweenTheLinkedDevices_ShowsTheSensors_AndStartsAndStopsABoost()
    {
        await using var run = await JobsRun.StartAsync();

        var sense = await run.Do("tap " + JobsRun.Number(await run.Do("show", "button \"button\""), "button \"button\""), "ppb");
        Assert.Matches(@"Temperature \| Good \| Good \| [\d.]+ °C", sense);
        Assert.Contains("CO2 |", sense);

        Assert.Contains("Waves", await run.Do("tap Sense R90", "Waves"));
        var waves = await run.Do("tap Waves", "Current status last measurement");
        Assert.Contains("[1] Waves", waves);

        var manualMode = JobsRun.Number(await run.Do("show", "button \"button\""), "button \"button\"") + 1;
        await run.Do($"tap {manualMode}", "Manual mode popup activate");
        await run.Do("tap Manual mode popup activate", "Manual mode start");
        await run.Do("tap Manual mode start", "Manual mode stop");
        Assert.True((bool)(await run.DeviceAsync("WAVES", "decision/room/boost"))["enable"]!);

        await run.Do("tap Manual mode stop", "Manual mode start");
        Assert.False((bool)(await run.DeviceAsync("WAVES", "decision/room/boost"))["enable"]!);
    }

    [Fact]
    public async Task Dashboard_AnswersTheTip_OpensTheNextTipsPage_AndShowsTheDayAndWeekHistory()
    {
        await using var run = await JobsRun.StartAsync(HumidAirWithRisingCo2AtHome);

        Assert.Contains("did someone shower or cook here just now?", await LoadedAsync(run, "button \"No\""));
        await run.Do("tap Yes", "Dashboard tip thanks for feedback");

        // The next read (after switching devices) leaves the answered question out.
        await run.Do("tap Sense R90", "Waves");
        await run.Do("tap Waves", "==");
        await LoadedAsync(run, "[1] Waves", "m³/h)", "button \"button\"");
        await run.Do("tap Waves", "Sense R90");
        await run.Do("tap Sense R90", "==");
        var sense = await LoadedAsync(run, "[1] Sense R90", "The CO2 level is rising", "button \"button\"");
        Assert.DoesNotContain("shower", sense);
        var page = await run.Do("tap The CO2 level is rising", "(web page");
        Assert.Contains("(web page https://www.vendor.example/en/tips/ventilation)", page);

        var closed = await run.Do($"tap {JobsRun.Number(page, IconButton)}", "button \"button\"");
        // The hide button the tip swipes in.
        var hidden = await run.Do($"tap {JobsRun.Number(closed, "button \"DASHBOARD TIP HIDE\"")}", "button \"button\"");
        Assert.DoesNotContain("DASHBOARD TIP HIDE", hidden);
        var day = await run.Do($"tap {JobsRun.Number(hidden, "button \"button\"") + 1}", "(graph Comfort index");
        Assert.Matches(@"\(graph Humidity: 24 points, .* last 65 %\)", day);
        Assert.Matches(@"\(graph CO2: 28 points, .* last 1000 ppm\)", await run.Do("tap Dashboard history week", "(graph Comfort index"));
    }

    [Fact]
    public async Task Dashboard_ListsTheWavesSensors_AndSetsItsVentilationProfile()
    {
        await using var run = await JobsRun.StartAsync();
        await run.Do("tap Sense R90", "Waves");
        await run.Do("tap Waves", "==");
        var waves = await LoadedAsync(run, "[1] Waves", "m³/h)", "button \"button\"");
        var status = JobsRun.Number(waves, "button \"button\"");
        // An airflow reading has no colour step.
        Assert.Matches(@"Airflow \| \w+ \| [\d.]+ m³/h", await run.Do($"tap {status}", "Airflow |"));
        await run.Do($"tap {status}", "button \"button\"");

        // The profile icon beside the device's name.
        var profile = JobsRun.Number(waves, "Waves") + 1;
        var profiles = await run.Do($"tap {profile}", "WAVES PROFILES EXCELLENT");
        Assert.Contains("Waves profile intense description", profiles);
        await run.Do("tap Waves profile health", "Waves profile health description");
        await run.Do($"tap {JobsRun.Number(profiles, IconButton)}", "Current status last measurement");
        Assert.Equal(1, (int)(await run.DeviceAsync("WAVES", "decision/room"))["profile"]!);

        Assert.Contains("Waves profile health description", await run.Do($"tap {profile}", "WAVES PROFILES EXCELLENT"));
    }

    /// <summary>A button drawn with an icon-font glyph (the panels' close and confirm buttons).</summary>
    private const string IconButton = "button \"[\uE000-\uF8FF]\"";

    /// <summary>
    /// The screen once it shows all of <paramref name="texts"/>: the dashboard loads in the background, so a
    /// command's screen may come before it has; the screen is read again (each read ends with the help text).
    /// </summary>
    private static async Task<string> LoadedAsync(JobsRun run, params string[] texts)
    {
        for (var tries = 0; ; tries++)
        {
            var screen = await run.Do("wait 1\nhelp", "show | help | quit");
            if (texts.All(screen.Contains) || tries == 20)
            {
                return screen;
            }
        }
    }

    /// <summary>Eva's Sense and Waves on her home Wi-Fi; the Sense's room humid (a question tip) with CO2 rising (a tip with a page).</summary>
    private static void HumidAirWithRisingCo2AtHome(JObject devices, JObject cloud)
    {
        foreach (var device in devices["Devices"]!.Where(d => (string?)d["Type"] is "SENSE" or "WAVES"))
        {
            device["JoinedNetwork"] = "Home";
        }

        var series = cloud["Devices"]!.First(d => (string?)d["SerialNumber"] == "SN-SENSE-0001")["Series"]!;
        foreach (var (parameter, value) in new[] { ("indoorTemperature", 21), ("indoorRH", 65), ("indoorCO2_concentration", 1000), ("indoorVOC_concentration", 100) })
        {
            series[parameter]!["Base"] = value;
            series[parameter]!["Amplitude"] = 0;
        }
    }
}
