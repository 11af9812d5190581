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
}
