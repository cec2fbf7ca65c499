// Stand-in for the Xamarin.Forms platform part that a phone's renderer assembly supplies
// (Forms.Init of Xamarin.Forms.Platform.Android): Device's platform services with a main thread,
// timers and the animation ticker, the phone idiom, and the system resources Application reads.
// Pages appear and disappear as the renderers send it: a page appears when it is shown (the
// application's main page, a master-detail page's menu and detail, a navigation page's top page)
// and disappears when it no longer is. Nothing is drawn: a view measures as empty, no image is
// loaded, and there is no browser, so an address to open is written to the console. The main
// thread is the one that runs Forms.Run, until Forms.Quit (or Application.Quit); before a thread
// runs it, work for the main thread runs where it is handed in, one piece at a time as on a main
// thread (animations and their ticker among them).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static readonly BlockingCollection<Action> MainQueue = new BlockingCollection<Action>();

        private static readonly object MainLock = new object();

        private static Thread _mainThread;

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
        }

        /// <summary>
        /// Makes the calling thread the main thread and runs the work handed to it until Quit.
        /// </summary>
        public static void Run()
        {
            _mainThread = Thread.CurrentThread;
            // What the main thread awaits resumes on it, as on a phone.
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            foreach (var action in MainQueue.GetConsumingEnumerable())
            {
                action();
            }
        }

        public static void Quit() => MainQueue.CompleteAdding();

        private static void BeginInvokeOnMainThread(Action action)
        {
            if (_mainThread == null)
            {
                lock (MainLock)
                {
                    action();
                }
            }
            else if (!MainQueue.IsAddingCompleted)
            {
                MainQueue.Add(action);
            }
        }

        /// <summary>
        /// The main thread's context while Forms.Run runs: what is posted to it (the rest of a
        /// method that awaited on the main thread) is handed to the main thread's queue.
        /// </summary>
        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => BeginInvokeOnMainThread(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => _mainThread == null ? !Monitor.IsEntered(MainLock) : Thread.CurrentThread != _mainThread;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => Forms.BeginInvokeOnMainThread(action);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public Ticker CreateTicker() => new TimerTicker();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => Console.WriteLine($"open {uri}");
            public void QuitApplication() => Quit();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                Task.Delay(interval).ContinueWith(_ => Forms.BeginInvokeOnMainThread(() =>
                {
                    if (callback())
                    {
                        StartTimer(interval, callback);
                    }
                }));
        }

        private class TimerTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer() => _timer = new Timer(_ => BeginInvokeOnMainThread(() => SendSignals(16)), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }

        private class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Asked for by each application as it is made; its pages are then shown.
            /// </summary>
            public IResourceDictionary GetSystemResources()
            {
                new Renderer(Application.Current);
                return new ResourceDictionary();
            }
        }

        /// <summary>
        /// Sends Appearing to the pages an application comes to show and Disappearing to those it
        /// no longer shows, whenever its main page, a shown master-detail page's menu or detail, or
        /// a shown navigation page's top page changes.
        /// </summary>
        private class Renderer
        {
            private readonly Application _application;

            private List<Page> _shown = new List<Page>();

            public Renderer(Application application)
            {
                _application = application;
                application.PropertyChanged += OnPageChanged;
            }

            private void OnPageChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName is nameof(Application.MainPage) or nameof(FlyoutPage.Flyout) or nameof(FlyoutPage.Detail)
                    or nameof(NavigationPage.CurrentPage))
                {
                    var shown = Shown(_application.MainPage).ToList();
                    _shown.Except(shown).Reverse().ToList().ForEach(page =>
                    {
                        page.PropertyChanged -= OnPageChanged;
                        page.SendDisappearing();
                    });
                    shown.Except(_shown).ToList().ForEach(page =>
                    {
                        page.PropertyChanged += OnPageChanged;
                        page.SendAppearing();
                    });
                    _shown = shown;
                }
            }

            private static IEnumerable<Page> Shown(Page page) => page == null ? Enumerable.Empty<Page>() : new[] { page }.Concat(
                page is NavigationPage navigation ? Shown(navigation.CurrentPage) :
                page is FlyoutPage flyout ? Shown(flyout.Flyout).Concat(Shown(flyout.Detail)) : Enumerable.Empty<Page>());
        }
    }
}
