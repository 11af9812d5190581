// Stand-in for the phone's main (UI) thread: a dispatcher with its message queue, timers and synchronization context.
using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Maui.Dispatching;

namespace SenseHost;

/// <summary>
/// One thread that runs the queued work in order, as the phone's main looper does. MAUI gets it as the
/// dispatcher of that thread; async code started on it continues on it (its SynchronizationContext).
/// It also counts what is still going on (queued work, HTTP requests in flight) so the host knows when
/// the app has settled.
/// </summary>
public sealed class UiThread : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _pending;
    private int _requestsInFlight;
    private long _lastActivity = Stopwatch.GetTimestamp();
    private int _animationTickQueued;

    public UiThread()
    {
        _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
        SynchronizationContext = new UiSynchronizationContext(this);
        HttpActivity.Watch(this);
        _thread.Start();
    }

    public SynchronizationContext SynchronizationContext { get; }

    /// <summary>Raised on the UI thread each time the queue runs empty.</summary>
    public event Action? Idle;

    /// <summary>Raised with each exception that escapes a work item (the app's unhandled exceptions).</summary>
    public event Action<Exception>? UnhandledException;

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public bool IsUiThread => Thread.CurrentThread == _thread;

    public bool Dispatch(Action action)
    {
        Interlocked.Increment(ref _pending);
        Touch();
        _queue.Add(action);
        return true;
    }

    /// <summary>
    /// Queues one tick of the animation clock, as the phone's frame callbacks run on its main thread. Ticks
    /// are not the app's activity (animations such as the dashboard's dots run on), so they leave the
    /// settled state alone; a tick still waiting is not queued twice.
    /// </summary>
    public void DispatchAnimationTick(Action tick)
    {
        if (Interlocked.Exchange(ref _animationTickQueued, 1) == 0)
        {
            _queue.Add(new AnimationTick(this, tick).Run);
        }
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiTimer(this);

    public IDispatcher? GetForCurrentThread() => IsUiThread ? this : null;

    /// <summary>Runs <paramref name="func"/> on the UI thread and waits for its result.</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (IsUiThread)
        {
            return func();
        }

        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatch(() =>
        {
            try
            {
                done.SetResult(func());
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() =>
    {
        action();
        return true;
    });

    /// <summary>True when nothing is queued or running and no HTTP request has been in flight for <paramref name="quiet"/>.</summary>
    public bool IsSettled(TimeSpan quiet) =>
        Volatile.Read(ref _pending) == 0 && Volatile.Read(ref _requestsInFlight) == 0
        && Stopwatch.GetElapsedTime(Interlocked.Read(ref _lastActivity)) >= quiet;

    /// <summary>Waits until the app has settled (see <see cref="IsSettled"/>), at most <paramref name="timeout"/>.</summary>
    public bool WaitUntilSettled(TimeSpan quiet, TimeSpan timeout)
    {
        var started = Stopwatch.StartNew();
        while (!IsSettled(quiet))
        {
            if (started.Elapsed > timeout)
            {
                return false;
            }

            Thread.Sleep(50);
        }

        return true;
    }

    internal void RequestStarted()
    {
        Interlocked.Increment(ref _requestsInFlight);
        Touch();
    }

    internal void RequestStopped()
    {
        Interlocked.Decrement(ref _requestsInFlight);
        Touch();
    }

    private void Touch() => Interlocked.Exchange(ref _lastActivity, Stopwatch.GetTimestamp());

    private void Run()
    {
        SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            if (action.Target is AnimationTick)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }

                continue;
            }

            try
            {
                action();
            }
            catch (Exception e)
            {
                UnhandledException?.Invoke(e);
            }
            finally
            {
                Touch();
                if (Interlocked.Decrement(ref _pending) == 0)
                {
                    try
                    {
                        Idle?.Invoke();
                    }
                    catch (Exception e)
                    {
                        UnhandledException?.Invoke(e);
                    }
                }
            }
        }
    }

    private sealed class UiSynchronizationContext(UiThread thread) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => thread.Dispatch(() => d(state));

        public override void Send(SendOrPostCallback d, object? state) => thread.Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    private sealed class AnimationTick(UiThread thread, Action tick)
    {
        public void Run()
        {
            Volatile.Write(ref thread._animationTickQueued, 0);
            tick();
        }
    }

    /// <summary>A timer whose ticks run on the UI thread.</summary>
    private sealed class UiTimer(UiThread thread) : IDispatcherTimer
    {
        private Timer? _timer;

        public TimeSpan Interval { get; set; }

        public bool IsRepeating { get; set; } = true;

        public bool IsRunning => _timer is not null;

        public event EventHandler? Tick;

        public void Start()
        {
            Stop();
            _timer = new Timer(_ => thread.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void OnTick()
        {
            if (!IsRunning)
            {
                return;
            }

            if (!IsRepeating)
            {
                Stop();
            }

            Tick?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Counts the HttpClient requests in flight, from the runtime's HTTP diagnostics.</summary>
    private sealed class HttpActivity : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>
    {
        private readonly UiThread _thread;

        private HttpActivity(UiThread thread) => _thread = thread;

        public static void Watch(UiThread thread) => DiagnosticListener.AllListeners.Subscribe(new HttpActivity(thread));

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this, name => name is "System.Net.Http.Request" or "System.Net.Http.Response");
            }
        }

        public void OnNext(KeyValuePair<string, object?> value)
        {
            if (value.Key == "System.Net.Http.Request")
            {
                _thread.RequestStarted();
            }
            else if (value.Key == "System.Net.Http.Response")
            {
                _thread.RequestStopped();
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
