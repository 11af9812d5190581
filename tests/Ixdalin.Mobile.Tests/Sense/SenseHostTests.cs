using System.Diagnostics;

namespace Ixdalin.Mobile.Tests.Sense;

public class SenseHostTests
{
    [Fact]
    public async Task Host_StartsTheApp_AndShowsTheWalkthroughOnTheFirstStart()
    {
        var dataDirectory = Path.Combine(Path.GetTempPath(), "sense-host-test-" + Guid.NewGuid().ToString("N"));
        // The host is built beside this project: stubs/SenseHost/bin/<configuration>/net10.0.
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        var root = output;
        while (!File.Exists(Path.Combine(root.FullName, "Directory.Build.props")))
        {
            root = root.Parent!;
        }

        var host = Path.Combine(root.FullName, "stubs", "SenseHost", "bin", output.Parent!.Name, output.Name, "SenseHost.dll");
        var start = new ProcessStartInfo("dotnet", [host, "--data-dir", dataDirectory])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        try
        {
            using var process = Process.Start(start)!;
            await process.StandardInput.WriteLineAsync("quit");
            var shown = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            await process.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromSeconds(90)).Token);

            Assert.True(process.ExitCode == 0, await errors);
            Assert.Contains("== (WalkthroughPage) ==", await shown);
            Assert.Contains("button \"", await shown);
        }
        finally
        {
            if (Directory.Exists(dataDirectory))
            {
                Directory.Delete(dataDirectory, true);
            }
        }
    }
}
