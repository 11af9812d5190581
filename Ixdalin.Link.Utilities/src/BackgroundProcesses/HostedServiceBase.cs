/*
 * Runs a scoped background job for the host on a timer. StartAsync schedules the first run at once
 * and then one every 23 hours. Each run opens a fresh DI scope and calls ExecuteProcess on the
 * IScopeBase<TScope> resolved from that scope. StopAsync stops further ticks, and Dispose releases
 * the timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Link.Utilities.BackgroundProcesses;

public class HostedServiceBase<THostedService, TScope> : IHostedService, IDisposable
{
    protected readonly ILogger _logger;
    protected Timer _timer;

    public HostedServiceBase(ILogger<THostedService> logger,
        IServiceProvider services)
    {
        _logger = logger;
        Services = services;
    }

    private IServiceProvider Services { get; }
    
    public virtual Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("THostedService service is starting.");

        // Exceptions are caught and logged inside the callback, so a failed run surfaces only as a
        // log entry.
        _timer = new Timer(async x =>
        {
            try
            {
                await this.CreateScope();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "THostedService scoped process failed.");
            }
        }, null, TimeSpan.Zero, TimeSpan.FromHours(23));

        return Task.CompletedTask;
    }

    protected async Task CreateScope()
    {
        // The scope is disposed after each run, so scoped services live for that single run.
        using (var scope = Services.CreateScope())
        {
            await scope.ServiceProvider
                .GetRequiredService<IScopeBase<TScope>>()
                .ExecuteProcess();
        }
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("THostedService is gracefully stopping.");

        _timer?.Change(Timeout.Infinite, 0);

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _timer?.Dispose();
    }
}
