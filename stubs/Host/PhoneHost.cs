// Stand-in for the phone: runs a Xamarin.Forms app without a platform, pumps its main thread, raises page
// Appearing/Disappearing, shows alerts and action sheets, and takes the user's commands (console or tests).
using System.Globalization;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelreRen.Host
{
    public sealed partial class PhoneHost : IDisposable
    {
        static PhoneHost _running;
        readonly object _gate = new();
        readonly MainLoop _loop = new();
        readonly List<(string Text, string[] Buttons, Action<string> Answer)> _dialogs = new();
        readonly Action _onDispose;
        readonly TextWriter _console = Console.Out;
        readonly LogWriter _log;
        readonly IDisposable _httpWatch;
        Application _app;
        List<Page> _shown = new();
        Screen _screen = new();
        bool _asleep, _disposed;

        // How long one command may take to settle (queued work, HTTP requests) before the screen is drawn anyway.
        public static TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(15);

        PhoneHost(Action onDispose)
        {
            _onDispose = onDispose;
            Console.SetOut(_log = new LogWriter(_console));
            _httpWatch = _loop.WatchHttp();
        }

        static void NotRunning()
        {
            if (_running != null) throw new InvalidOperationException("a PhoneHost is already running in this process; dispose it first");
        }

        // Sets up Xamarin.Forms as a platform does, creates the app on the main thread and sends start.
        static PhoneHost Launch(Func<Application> createApp, Action onDispose)
        {
            NotRunning();
            var host = _running = new PhoneHost(onDispose);
            try
            {
                host.Do(() =>
                {
                    Device.PlatformServices = new PlatformServices(host._loop);
                    Device.SetIdiom(TargetIdiom.Phone);
                    if (CultureInfo.CurrentCulture.Name == "") CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");   // a phone has a locale
                    DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                    MessagingCenter.Subscribe<Page, AlertArguments>(host, Page.AlertSignalName, (_, a) => host.AddDialog(
                        $"[alert] {a.Title}\n{a.Message}", new[] { a.Accept, a.Cancel }, b => a.SetResult(b == a.Accept)));
                    MessagingCenter.Subscribe<Page, ActionSheetArguments>(host, Page.ActionSheetSignalName, (_, a) => host.AddDialog(
                        $"[action sheet] {a.Title}", a.Buttons.Append(a.Destruction).Append(a.Cancel).ToArray(), a.SetResult));
                    host._app = createApp();
                    host._app.SendStart();
                });
            }
            catch
            {
                host.Dispose();
                throw;
            }
            return host;
        }

        // The current page as text; its numbered elements are what the commands act on.
        public string Screen => Get(() => _screen.Text);
        // The pending alert or action sheet (its answers on the last line), or null.
        public string Dialog => Get(() => _dialogs.Count == 0 ? null : $"{_dialogs[0].Text}\nanswers: {string.Join(" | ", _dialogs[0].Buttons)}");
        // The "[phone] ..." lines printed since the start: what the device did (dialer, browser, orientation...).
        public string DeviceLog => _log.Lines;

        // An element by its number, or by its text (exact, else the first that contains it; inputs: placeholder, else
        // the label shown just before it).
        public void Tap(int number) => Act(number, null, c => c.Tap);
        public void Tap(string text) => Act(text, null, c => c.Tap);
        public void Type(int number, string text) => Act(number, text, c => c.Type);
        public void Type(string placeholderOrLabel, string text) => Act(placeholderOrLabel, text, c => c.Type);
        public void Pick(int number, string item) => Act(number, item, c => c.Pick);
        public void Pick(string pickerOrList, string item) => Act(pickerOrList, item, c => c.Pick);
        public void Toggle(int number) => Act(number, null, c => c.Toggle);
        public void Toggle(string label) => Act(label, null, c => c.Toggle);
        public void Tab(int number) => Act(number, null, c => c.Kind == "tab" ? c.Tap : null);
        public void Tab(string title) => Act(title, null, c => c.Kind == "tab" ? c.Tap : null);

        // The hardware back button, as Android handles it: the top modal page, else the main page.
        public void Back() => Do(() =>
        {
            NoDialog();
            var modal = _app.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) modal.Navigation.PopModalAsync(); }
            else if (_app.MainPage?.SendBackButtonPressed() != true) Console.WriteLine("[phone] back: nothing to go back to");
        });

        // Answers the pending alert or action sheet with one of its buttons' text.
        public void Answer(string button) => Do(() =>
        {
            if (_dialogs.Count == 0) throw new InvalidOperationException("no dialog is open");
            var dialog = _dialogs[0];
            var chosen = dialog.Buttons.FirstOrDefault(b => string.Equals(b, button?.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"answer one of: {string.Join(" | ", dialog.Buttons)}");
            _dialogs.RemoveAt(0);
            dialog.Answer(chosen);
        });

        // To the background: the page disappears, then OnSleep. Back: OnResume, then the page appears.
        public void Sleep() => Do(() =>
        {
            if (_asleep) return;
            _asleep = true;
            UpdateAppearing();
            _app.SendSleep();
        });

        public void Resume() => Do(() =>
        {
            if (!_asleep) return;
            _asleep = false;
            _app.SendResume();
        });

        // Waits until the text shows on the screen or in the dialog; else throws TimeoutException with the screen.
        public void WaitFor(string text, TimeSpan? timeout = null)
        {
            var until = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(10));
            for (string shown; !(shown = Screen + Dialog).Contains(text, StringComparison.OrdinalIgnoreCase); Thread.Sleep(50))
                if (DateTime.UtcNow > until) throw new TimeoutException($"\"{text}\" did not show. The screen:\n{shown}");
        }

        // One typed command: tap N|TEXT, type N TEXT, pick N ITEM, toggle N|TEXT, tab N|TEXT, back, sleep, resume, quit.
        // While a dialog is open, the line is its answer. Returns false on quit.
        public bool Run(string line)
        {
            var parts = (line ?? "quit").Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var verb = parts.FirstOrDefault()?.ToLowerInvariant() ?? "";
            if (Dialog != null && verb is not ("quit" or "sleep" or "resume")) { Answer(line); return true; }
            string Rest(int from) => from < parts.Length ? string.Join(' ', parts[from..]) : throw new ArgumentException($"usage: {verb} N TEXT");
            object which = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : parts.Length > 1 ? Rest(1) : null;
            switch (verb)
            {
                case "tap" or "toggle" or "tab" when which != null: Act(which, null, verb == "tap" ? c => c.Tap : verb == "toggle" ? c => c.Toggle : c => c.Kind == "tab" ? c.Tap : null); break;
                case "type" when which is int k: Type(k, Rest(2)); break;
                case "pick" when which is int k: Pick(k, Rest(2)); break;
                case "back": Back(); break;
                case "sleep": Sleep(); break;
                case "resume": Resume(); break;
                case "quit": Quit(); return false;
                case "": Do(() => { }); break;
                default: throw new ArgumentException("commands: tap N, type N TEXT, pick N ITEM, toggle N, tab N, back, sleep, resume, quit");
            }
            return true;
        }

        // The user closes the app: it goes to sleep, then the host stops (and the server it started).
        public void Quit()
        {
            if (_disposed) return;
            Sleep();
            Dispose();
        }

        public void Dispose()
        {
            lock (_gate)
            {
                if (_disposed) return;
                if (_app != null && !_asleep) try { Sleep(); } catch { }
                _disposed = true;
                _loop.Close();
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                Application.Current = null;
                _httpWatch.Dispose();
                Console.SetOut(_console);
                try { _onDispose?.Invoke(); }
                finally { _running = null; }
            }
        }

        // which: an element's number or text; action: what the command does with it (Action, or Action<string> given value).
        void Act(object which, string value, Func<Control, Delegate> action) => Do(() =>
        {
            NoDialog();
            var control = which is int n
                ? _screen.Controls.FirstOrDefault(c => c.Number == n) ?? throw new ArgumentException($"there is no [{n}] on the screen")
                : Find((string)which, c => action(c) != null);
            var act = action(control) ?? throw new ArgumentException($"{control}: that command does not apply to it");
            if (control.Disabled) return;   // as on a phone, a disabled element ignores the user
            if (act is Action<string> withValue) withValue(value); else ((Action)act)();
        });

        Control Find(string text, Func<Control, bool> can)
        {
            var candidates = _screen.Controls.Where(can).ToList();
            try { return Host.Screen.Match(candidates, text, c => c.Text); }
            catch (ArgumentException) { return Host.Screen.Match(candidates, text, c => c.Near); }
        }

        void NoDialog()
        {
            if (_dialogs.Count > 0) throw new InvalidOperationException("a dialog is open: answer it first");
            if (_asleep) throw new InvalidOperationException("the app is in the background: resume it first");
        }

        void AddDialog(string text, string[] buttons, Action<string> answer) =>
            _dialogs.Add((text, buttons.Where(b => !string.IsNullOrEmpty(b)).Distinct().ToArray(), answer));

        T Get<T>(Func<T> read)
        {
            lock (_gate) { Do(() => { }); return read(); }
        }

        // Runs an action on the main thread (the calling thread, with the main loop as its SynchronizationContext),
        // then lets the app settle: queued work, Appearing/Disappearing, drawing (and the rows it shows appearing).
        void Do(Action action)
        {
            lock (_gate)
            {
                ObjectDisposedException.ThrowIf(_disposed, this);
                var previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(_loop);
                _loop.Thread = Thread.CurrentThread;
                try
                {
                    action();
                    for (var round = 0; round < 50; round++)
                    {
                        _loop.PumpUntilIdle(SettleTimeout, Busy);
                        var changed = UpdateAppearing();
                        _screen = _asleep ? new Host.Screen { Text = "(the app is in the background)\n" } : Host.Screen.Draw(Chain());
                        _screen.ItemsAppearing.ForEach(raise => raise());
                        if (!changed && _screen.ItemsAppearing.Count == 0) break;
                    }
                }
                finally
                {
                    _loop.Thread = null;
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }

        // The visible pages: the top modal page (else the main page), then each container's current page.
        List<Page> Chain()
        {
            var chain = new List<Page>();
            for (var page = _app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? _app?.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            return chain;
        }

        // The app waits on its server: a visible page's view model is busy (BaseViewModel.RunSafe keeps IsBusy true
        // around every server call).
        bool Busy() => Chain().Any(p => p.BindingContext is TelreRen.ViewModels.BaseViewModel { IsBusy: true });

        // Diffs the visible pages with the previous ones: those that left disappear (innermost first), those that
        // joined appear (outermost first; Xamarin.Forms' own cascade to CurrentPage is guarded against repeats).
        bool UpdateAppearing()
        {
            var now = _asleep ? new List<Page>() : Chain();
            foreach (var page in now) page.IsPlatformEnabled = true;   // lets its DisplayAlert/DisplayActionSheet through
            var gone = _shown.Where(p => !now.Contains(p)).Reverse().ToList();
            var joined = now.Where(p => !_shown.Contains(p)).ToList();
            _shown = now;
            gone.ForEach(p => p.SendDisappearing());
            joined.ForEach(p => p.SendAppearing());
            return gone.Count + joined.Count > 0;
        }

        // Console.Out tee that keeps the "[phone] ..." lines.
        sealed class LogWriter(TextWriter inner) : TextWriter
        {
            readonly StringBuilder _line = new(), _lines = new();
            public override Encoding Encoding => inner.Encoding;
            public string Lines { get { lock (_lines) return _lines.ToString(); } }
            public override void Flush() => inner.Flush();
            public override void Write(char value) { inner.Write(value); Keep(value.ToString()); }
            public override void Write(string value) { inner.Write(value); Keep(value ?? ""); }

            void Keep(string text)
            {
                lock (_lines)
                    foreach (var c in text)
                        if (c != '\n') _line.Append(c);
                        else
                        {
                            if (_line.ToString().StartsWith("[phone]")) _lines.AppendLine(_line.ToString().TrimEnd('\r'));
                            _line.Clear();
                        }
            }
        }
    }
}
