/*
 * Page navigation for a Xamarin.Forms app, registered with DependencyService, where every page is
 * a PageBase held in the NavigationPage set as the Detail of the MainPage, which SetMainPage
 * installs as a RootPage. Public navigation calls hand their work to the main thread through
 * InvokeOnMainThreadAsync and let the caller await its completion. The _isBusy flag drops, rather
 * than queues, any request that arrives while another is running. Around each push, pop or stack
 * replacement the pages get the matching PerformCreating, PerformStopping, PerformStarting or
 * PerformDestroying call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;

[assembly: Dependency(typeof(DRAVEVIO.SmartSensor.UI.Phone.NavigationManager))]

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    ///     Defines methods to manage pages and navigation between them.
    /// </summary>
    [SuppressMessage("ReSharper", "CSharpWarnings::CS4014", Justification = "Anyway we need to run this asynchronously")]
    public class NavigationManager : INavigationManager
    {
        /// <summary>
        /// Resolved lazily on first use of Current; it stays null if the registered
        /// INavigationManager is not this class.
        /// </summary>
        private static NavigationManager _current;
        /// <summary>
        /// Resolved once, when the type is initialized, as the shared global instance.
        /// </summary>
        private static readonly IPlatformFeatures _platformFeatures =
            DependencyService.Get<IPlatformFeatures>(DependencyFetchTarget.GlobalInstance);

        /// <summary>
        /// Set and cleared only inside main-thread callbacks. A navigation call made while it is
        /// true returns without doing anything.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Runs on the caller's thread with no busy check; the other navigation methods need it to
        /// have run first.
        /// </summary>
        public void SetMainPage<T>(object navigatioData)
            where T : class, IPage
        {
            var page = ProvidePage<T>(navigatioData);
            Xamarin.Forms.Application.Current.MainPage = new RootPage(page);
            // Called only after the page sits inside the new RootPage, so the page already belongs
            // to the visible layout.
            page.PerformCreating();
        }

        public async Task GoPageAsync<T>(object navigationData, Action closedCallback)
            where T : class, IPage
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                // A second tap that arrives while a push is still animating is ignored here.
                if (!_isBusy)
                {
                    _isBusy = true;
                    var page = ProvidePage<T>(navigationData, closedCallback);
                    if (page != null)
                    {
                        await OpenPageAsync(page);
                    }
                    _isBusy = false;
                }
            });
        }

        public async Task GoPageAsRootAsync<T>(object navigationData, Action closedCallback)
            where T : class, IPage
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                if (!_isBusy)
                {
                    _isBusy = true;
                    var page = ProvidePage<T>(navigationData, closedCallback);
                    if (page != null)
                    {
                        await OpenPageAsRootAsync(page);
                    }
                    _isBusy = false;
                }
            });
        }

        public async Task GoBackAsync()
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                if (!_isBusy)
                {
                    _isBusy = true;
                    var rootPage = GetRootPage();
                    if (rootPage != null)
                    {
                        // When the navigation menu is open, back only closes the menu and leaves
                        // the page stack as it is.
                        if (rootPage.IsPresented)
                        {
                            HideNavigationMenu();
                        }
                        else
                        {
                            await CloseCurrentPageAsync();
                        }
                    }
                    _isBusy = false;
                }
            });
        }

        public async Task ReturnPageAsync<T>()
            where T : class, IPage
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                if (!_isBusy)
                {
                    _isBusy = true;
                    var navigation = GetNavigationManager();
                    // Finds the lowest page of type T in the stack; if no page matches, nothing
                    // happens.
                    var index = navigation.NavigationStack.ToList().FindIndex(p => p is T);
                    if (index >= 0)
                    {
                        // Example: stack [A, B, C, D] with T matching B gives index 1 and
                        // backCount 4 - 1 - 1 = 2. If T is already on top, backCount is 0 and
                        // nothing happens.
                        var backCount = navigation.NavigationStack.Count - 1 - index;
                        if (backCount > 0)
                        {
                            // Runs backCount - 1 times and each time removes the page just below
                            // the top, C in the example. The final pop of D is left to
                            // CloseCurrentPageAsync, so only one animated pop is shown and B gets
                            // PerformStarting.
                            for (var i = 1; i < backCount; i++)
                            {
                                var newCurrentPage = navigation.NavigationStack.ElementAt(navigation.NavigationStack.Count - 2) as PageBase;
                                await ClosePageAsync(newCurrentPage);
                            }
                            await CloseCurrentPageAsync();
                        }
                    }
                    _isBusy = false;
                }
            });
        }

        public void ShowNavigationMenu()
        {
            var rootPage = GetRootPage();
            if (rootPage != null)
            {
                rootPage.IsPresented = true;
            }
        }

        public void HideNavigationMenu()
        {
            var rootPage = GetRootPage();
            if (rootPage != null)
            {
                rootPage.IsPresented = false;
            }
        }

        public void OpenPhoneTimeSettings()
        {
            _platformFeatures.OpenTimeSettings();
        }

        public void ExitApp()
        {
            _platformFeatures.CloseApplication();
        }

        internal static NavigationManager Current
        {
            // Caches the instance that DependencyService returns.
            get { return _current ?? (_current = DependencyService.Get<INavigationManager>() as NavigationManager); }
        }

        internal PageBase CurrentPage
        {
            get { return GetCurrentPage(); }
        }

        private async Task OpenPageAsync(PageBase page)
        {
            var navigation = GetNavigationManager();
            // The outgoing page is stopped before the push, and the new page is created only after
            // the push has finished.
            GetCurrentPage()?.PerformStopping();
            await navigation.PushAsync(page);
            page.PerformCreating();
        }

        private async Task OpenPageAsRootAsync(PageBase page)
        {
            var rootPage = GetRootPage();
            var pages = GetAllPages();
            // Every page in the old stack is destroyed before the Detail is replaced, because they
            // are dropped without being popped. The method contains no await, so it finishes
            // synchronously.
            pages?.Foreach(p => p.PerformDestroying());
            rootPage.SetNavigationPage(new NavigationPage(page));
            page.PerformCreating();
        }

        private async Task CloseCurrentPageAsync()
        {
            var navigation = GetNavigationManager();
            // The top page is destroyed first. With only one page left the stack cannot be popped,
            // so the app exits instead.
            GetCurrentPage()?.PerformDestroying();
            if (navigation.NavigationStack.Count > 1)
            {
                await navigation.PopAsync();
                // The page that is now on top is told it is active again.
                GetCurrentPage()?.PerformStarting();
            }
            else
            {
                ExitApp();
            }
        }

        private async Task ClosePageAsync(PageBase page)
        {
            if (page != null)
            {
                var navigation = GetNavigationManager();
                page.PerformDestroying();
                // RemovePage takes the page out of the stack even though it is not on top, with no
                // pop animation.
                navigation.RemovePage(page);
            }
        }

        private async Task InvokeOnMainThreadAsync(Func<Task> func)
        {
            // BeginInvokeOnMainThread does not wait for its work to finish. The completion source
            // lets the caller await the work and have any exception it throws rethrown at that
            // await.
            var isCompleted = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await func.Invoke();
                    isCompleted.TrySetResult(true);
                }
                catch (Exception e)
                {
                    isCompleted.TrySetException(e);
                }
            });
            await isCompleted.Task;
        }

        private PageBase ProvidePage<T>(object navigationData, Action closedCallback = null)
            where T : class, IPage
        {
            // NewInstance gives each navigation a fresh page. T must be registered and derive from
            // PageBase, or NotSupportedException is thrown.
            var page = DependencyService.Get<T>(DependencyFetchTarget.NewInstance) as PageBase;
            if (page == null)
            {
                throw new NotSupportedException();
            }
            page.NavigationData = navigationData;
            if (closedCallback != null)
            {
                // The callback is attached to this page instance only, and it fires when the page
                // raises Closed.
                page.Closed += closedCallback;
            }
            return page;
        }

        private INavigation GetNavigationManager()
        {
            // Throws unless MainPage is a MasterDetailPage whose Detail is a NavigationPage, which
            // is the layout SetMainPage sets up.
            var masterDetail = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
            if (masterDetail == null)
            {
                throw new NotSupportedException();
            }
            var navigation = masterDetail.Detail as NavigationPage;
            if (navigation == null)
            {
                throw new NotSupportedException();
            }
            return navigation.Navigation;
        }

        private RootPage GetRootPage()
        {
            // With no Application yet, this returns null, so the menu and back operations do
            // nothing. A MainPage of the wrong type throws instead.
            if (Xamarin.Forms.Application.Current == null)
            {
                return null;
            }
            var rootPage = Xamarin.Forms.Application.Current.MainPage as RootPage;
            if (rootPage == null)
            {
                throw new NotSupportedException("SetMainPage<T>() must be called");
            }
            return rootPage;
        }

        private PageBase GetCurrentPage()
        {
            return GetNavigationManager()?.NavigationStack?.LastOrDefault() as PageBase;
        }

        private System.Collections.Generic.IEnumerable<PageBase> GetAllPages()
        {
            var navigation = GetNavigationManager();
            if (navigation == null)
            {
                return null;
            }
            // Pages that do not derive from PageBase are skipped, so they get no destroy call when
            // the stack is replaced.
            return navigation.NavigationStack.OfType<PageBase>();
        }
    }
}
