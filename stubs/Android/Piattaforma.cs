// Stand-in for Xamarin.Forms.Platform.Android (no Android workload here): a headless platform
// with one UI thread, as a renderer would give it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The UI thread: work posted to it (BeginInvokeOnMainThread, timers, await continuations)
    /// runs there one item at a time.
    /// </summary>
    public sealed class CicloUi : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _coda = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _inAttesa;

        public CicloUi()
        {
            _thread = new Thread(Esegui) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool SulThreadUi => Thread.CurrentThread == _thread;

        /// <summary>
        /// True when nothing is queued or running on the UI thread.
        /// </summary>
        public bool Inattivo => Volatile.Read(ref _inAttesa) == 0;

        /// <summary>
        /// Work posted after the thread has stopped (the screen is closed) is dropped.
        /// </summary>
        public void Accoda(Action azione)
        {
            Interlocked.Increment(ref _inAttesa);
            try
            {
                _coda.Add(azione);
            }
            catch (InvalidOperationException)
            {
                Interlocked.Decrement(ref _inAttesa);
            }
        }

        public void Ferma()
        {
            _coda.CompleteAdding();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Accoda(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoca(() => d(state));
        }

        /// <summary>
        /// Runs the function on the UI thread and waits for its result.
        /// </summary>
        public T Invoca<T>(Func<T> funzione)
        {
            if (SulThreadUi)
                return funzione();
            if (_coda.IsAddingCompleted)
                return default(T);
            var tcs = new TaskCompletionSource<T>();
            Accoda(() =>
            {
                try { tcs.SetResult(funzione()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task.GetAwaiter().GetResult();
        }

        public void Invoca(Action azione)
        {
            Invoca(() => { azione(); return true; });
        }

        private void Esegui()
        {
            SetSynchronizationContext(this);
            foreach (var azione in _coda.GetConsumingEnumerable())
            {
                try
                {
                    azione();
                }
                catch (Exception ex)
                {
                    // On a phone an unhandled exception ends the app; here it is written down.
                    Console.Error.WriteLine("UI: " + ex);
                }
                finally
                {
                    Interlocked.Decrement(ref _inAttesa);
                }
            }
        }
    }

    internal sealed class ServiziPiattaforma : IPlatformServices
    {
        private readonly CicloUi _ui;
        private readonly HashSet<Timer> _timer = new HashSet<Timer>();

        public ServiziPiattaforma(CicloUi ui)
        {
            _ui = ui;
        }

        public bool IsInvokeRequired => !_ui.SulThreadUi;

        /// <summary>
        /// Always Light here, unlike Android, which reports the device's current theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            _ui.Accoda(action);
        }

        /// <summary>
        /// The callback runs on the UI thread after each interval, until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Accoda(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (_timer) _timer.Remove(timer);
                    timer.Dispose();
                }
            }));
            lock (_timer) _timer.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker()
        {
            return new TickerUi(_ui);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, unlike Android, which resolves known platform
            // colour names.
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            var risposta = await client.GetAsync(uri, cancellationToken);
            return await risposta.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Throws here, unlike Android, which returns the app's isolated storage.
            throw new NotSupportedException("nessuna memoria isolata su questo dispositivo");
        }

        public void OpenUriAction(Uri uri)
        {
            // Only prints the address here, unlike Android, which starts an activity to open it.
            Console.WriteLine("(apre " + uri + ")");
        }

        public void QuitApplication()
        {
            Schermo.Corrente?.Chiudi();
        }

        /// <summary>
        /// Nothing is drawn, so every view has the same size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(100, 40));
        }
    }

    internal sealed class TickerUi : Ticker
    {
        private readonly CicloUi _ui;
        private Timer _timer;

        public TickerUi(CicloUi ui)
        {
            _ui = ui;
        }

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => _ui.Accoda(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    internal sealed class InfoDispositivo : DeviceInfo
    {
        /// <summary>
        /// Fixed values here, unlike Android, which reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    internal sealed class RisorseDiSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // Empty here, unlike Android, which fills it with the Device.Styles text styles.
            return new ResourceDictionary();
        }
    }
}
