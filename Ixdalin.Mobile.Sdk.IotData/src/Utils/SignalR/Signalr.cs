/*
 * Keeps one SignalR hub connection that delivers component status updates to per-component
 * callbacks. Initialize builds the connection and must run first; until it does, Subscribe fails
 * inside Execute and returns null. Subscribe connects on demand, joins the hub group for the
 * component and records the callback in Subscriptions, where OnStatus later looks it up by id. A
 * single-slot semaphore serializes connecting and every access to the subscription table, while
 * hub invocations run outside it.
 */
using System;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.DeviceCommunicator.Dto.SignalR;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Microsoft.AspNetCore.SignalR.Client;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Microsoft.Extensions.DependencyInjection;


namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public class Signalr : ISignalr, IDisposable
    {
        private readonly SignalrAuth _auth;

        private HubConnection _connection;
        private readonly SemaphoreSlim _semaphore;
        private readonly Subscriptions _subscriptions;

        private readonly ILogger _logger;

        public Signalr(ILogger logger, IEnumerable<IAuthenticationManagerClient> authClients)
        {
            _logger = logger;

            _connection = null;
            _semaphore = new SemaphoreSlim(1, 1);
            _subscriptions = new Subscriptions();

            // Keeps the first client that is a SignalrAuth, or null when there is none or
            // authClients is null; with null, the connection gets no token provider.
            _auth = authClients?.FirstOrDefault(a => a is SignalrAuth) as SignalrAuth;
        }

        public event Action<string> Echo;

        public void Initialize(SignalrConfig cfg)
        {
            if (_connection != null) { throw new NotSupportedException("Already initialized"); }

            _connection = (new HubConnectionBuilder())
                // ensure authorization bearer token is sent!!
                .WithUrl(cfg.DevComHubUrl, o => o.AccessTokenProvider = _auth?.AccessTokenCallback)

                .AddNewtonsoftJsonProtocol(o => JsonSerializerSettingsEx.ConfigurePolymorphism(o.PayloadSerializerSettings))
                .Build();

            _connection.Closed += OnClosed;
            _connection.On<ComponentStatus>("UpdateStatus", OnStatus);
            _connection.On<string>("Echo", OnEcho);
        }

        public void Dispose()
        {
            _connection?.DisposeAsync();
        }

        public async Task<Subscription> Subscribe(Component component, Func<ComponentStatus, Task> func)
        {
            var id = component.Id.ToString();

            // Connect failures are swallowed without logging. The group join below then fails and
            // is logged, and Subscribe returns null.
            await Execute(true, async () => { await TryConnect(); }, log: false);

            if (await Execute(false, async () =>
            {
                await _connection.InvokeAsync("AddToGroup", new Subject(SubjectType.Component, id));
                return true;
            }))
            {
                // The callback is recorded only after the hub accepted the group join. Two
                // subscriptions for component 42 each send AddToGroup, and both land in the list
                // under "42".
                return await Execute(true, () =>
                {
                    var sub = new Subscription(id) { Func = func };
                    _subscriptions.Add(sub);

                    return Task.FromResult(sub);
                });
            }

            return null;
        }

        public async Task Unsubscribe(Subscription sub)
        {
            if (sub == null) { return; }

            // Leaves the server group only if this subscription was still present and no other
            // subscription for the same component remains, so a double unsubscribe sends nothing.
            if (await Execute(true, () => Task.FromResult(_subscriptions.Remove(sub)
                && !(_subscriptions.TryGetById(sub.Id, out var rest) && rest.Count > 0))))
            {
                await Execute(false, async () =>
                {
                    await _connection.InvokeAsync("RemoveFromGroup", new Subject(SubjectType.Component, sub.Id));
                });
            }
        }

        public async Task SendEcho(string text)
        {
            await Execute(true, async () => { await TryConnect(); }, log: false);
            await Execute(false, async () => { await _connection.InvokeAsync("Echo", text); }, log: false);
        }

        /// <summary>
        /// Runs func and swallows any exception, logging it only when log is true. The semaphore is
        /// not reentrant: a func run with useSemaphore true must not call Execute with the
        /// semaphore again, or it waits forever.
        /// </summary>
        public async Task Execute(bool useSemaphore, Func<Task> func, bool log = true)
        {
            if (useSemaphore) { await _semaphore.WaitAsync(); }
            try { await func(); }
            catch (Exception e) { if (log) { _logger.LogError(e); } }
            finally { if (useSemaphore) { _semaphore.Release(); } }
        }

        private async Task<T> Execute<T>(bool semaphore, Func<Task<T>> func, bool log = true)
        {
            if (semaphore) { await _semaphore.WaitAsync(); }
            try { return await func(); }
            catch (Exception e) { if (log) { _logger.LogError(e); } }
            finally { if (semaphore) { _semaphore.Release(); } }

            // Reached only after a caught exception. Here default(T) is false for the bool in
            // Subscribe and (false, null) for the tuple in OnStatus.
            return default;
        }

        private async Task TryConnect()
        {
            // Starts only from Disconnected. Callers hold the semaphore, so two concurrent
            // subscribers cannot both call StartAsync.
            if (_connection.State == HubConnectionState.Disconnected) { await _connection.StartAsync(); }
        }

        private async Task OnClosed(Exception arg)
        {
            // After a close, every subscription is dropped and callers must subscribe again.
            // Unsubscribe on an old Subscription then finds nothing and sends no RemoveFromGroup.
            await Execute(true, () =>
            {
                _subscriptions.Clear();
                return Task.CompletedTask;
            });
        }

        private async Task OnStatus(ComponentStatus status)
        {
            if (status?.ComponentId == null) { return; }

            var (ok, subs) = await Execute(true, () =>
            {
                // TryGetById returns a copy. The callbacks below therefore run outside the lock on
                // a snapshot, and they may subscribe or unsubscribe without deadlocking or
                // changing the list being iterated.
                var ok = _subscriptions.TryGetById(status.ComponentId, out var subs);
                return Task.FromResult((ok, subs));
            });

            if (ok) { subs.ForEach(s => s.Func(status)); }
        }

        private Task OnEcho(string text)
        {
            Echo?.Invoke(text);
            return Task.CompletedTask;
        }
    }
}
