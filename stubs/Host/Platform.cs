// Stand-in for the phone: the platform services Xamarin.Forms asks a platform for, and the phone's main thread, a
// queue that the host pumps (await continuations, Device.BeginInvokeOnMainThread and timers come back to it).
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelreRen.Host
{
    // The main thread: posted work runs when the host pumps, on the thread that is inside a host call.
    sealed class MainLoop : SynchronizationContext
    {
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(150);
        readonly ConcurrentQueue<(SendOrPostCallback Run, object State)> _queue = new();
        readonly AutoResetEvent _posted = new(false);
        readonly List<Timer> _timers = new();
        int _httpInFlight;
        bool _closed;
        public Thread Thread { get; set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            if (_closed) return;
            _queue.Enqueue((d, state));
            _posted.Set();
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs queued work until there has been none, no HTTP request in flight and the app not busy (waiting on its
        // server), for a quiet period.
        public void PumpUntilIdle(TimeSpan timeout, Func<bool> busy)
        {
            var clock = Stopwatch.StartNew();
            var lastWork = TimeSpan.Zero;
            while (clock.Elapsed < timeout)
                if (_queue.TryDequeue(out var work)) { work.Run(work.State); lastWork = clock.Elapsed; }
                else if (Volatile.Read(ref _httpInFlight) > 0 || busy()) { lastWork = clock.Elapsed; _posted.WaitOne(5); }
                else if (clock.Elapsed - lastWork >= Quiet) return;
                else _posted.WaitOne(10);
        }

        // A timer whose ticks post to the main thread; stopped when the loop closes.
        public Timer Every(int ms, Action tick)
        {
            lock (_timers) { var timer = new Timer(_ => Post(_ => tick(), null), null, ms, ms); _timers.Add(timer); return timer; }
        }

        // The app is gone: its later work and timers are dropped.
        public void Close()
        {
            _closed = true;
            lock (_timers) _timers.ForEach(t => t.Dispose());
            _queue.Clear();
        }

        // Counts the app's HTTP requests between start and response (HttpClient's diagnostic events).
        public IDisposable WatchHttp()
        {
            IDisposable inner = null;
            var outer = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    inner = listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref _httpInFlight);
                        else if (e.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref _httpInFlight);
                    }));
            }));
            return new Observer<object>(_ => { outer.Dispose(); inner?.Dispose(); });
        }

        sealed class Observer<T>(Action<T> next) : IObserver<T>, IDisposable
        {
            public void OnNext(T value) => next(value);
            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void Dispose() => next(default);
        }
    }

    sealed class PlatformServices(MainLoop loop) : IPlatformServices
    {
        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new FastTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[phone] open {uri}");
        public void QuitApplication() => Console.WriteLine("[phone] quit the app");
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(new Size(100, 20));

        // Android's sizes, in device-independent units.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Title => 24, _ => 14
        };

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = loop.Every((int)interval.TotalMilliseconds, () => { if (!callback()) timer.Dispose(); });
        }
    }

    // Animations jump to their end: each tick moves time on by a second.
    sealed class FastTicker(MainLoop loop) : Ticker
    {
        Timer _timer;
        protected override void EnableTimer() => _timer ??= loop.Every(16, () => { if (_timer != null) SendSignals(1000); });
        protected override void DisableTimer() { _timer?.Dispose(); _timer = null; }
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
