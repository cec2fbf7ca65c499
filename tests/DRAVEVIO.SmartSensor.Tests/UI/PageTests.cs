/*
 * Checks the app's pages through Xamarin.Forms' DependencyService. Every interface derived from
 * IPage must give a new PageBase with its view model bound and its content loaded. Navigating to
 * the barcode scan page must deliver the text set in an environment variable, and going back must
 * stop the scanner and show the previous page again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Logic;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// The app's pages as NavigationManager makes them.
    /// </summary>
    [Collection("UI")]
    public class PageTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit create the test app before these tests run, even though
        /// it is not stored.
        /// </summary>
        public PageTests(TestApp app)
        {
        }

        [Fact]
        public void EveryPageInterfaceGivesANewPageWithItsViewModelBoundAndItsLayoutLoaded()
        {
            // The generic Get is found by reflection so it can be called with each interface found
            // at run time.
            var get = typeof(DependencyService).GetMethods().Single(m => m.Name == nameof(DependencyService.Get) && m.IsGenericMethod);
            var pageInterfaces = typeof(IPage).Assembly.GetTypes()
                .Where(t => t.IsInterface && t != typeof(IPage) && typeof(IPage).IsAssignableFrom(t)).ToList();
            // The fixed count of 28 makes the test fail whenever a page interface is added or
            // removed without this number changing.
            Assert.Equal(28, pageInterfaces.Count);
            foreach (var pageInterface in pageInterfaces)
            {
                var page = get.MakeGenericMethod(pageInterface).Invoke(null, new object[] { DependencyFetchTarget.NewInstance }) as PageBase;
                Assert.True(page != null, pageInterface.Name);
                Assert.IsAssignableFrom(pageInterface, page);
                // A second NewInstance request must give another object, so pages are not cached.
                Assert.NotSame(page, get.MakeGenericMethod(pageInterface).Invoke(null, new object[] { DependencyFetchTarget.NewInstance }));
                Assert.NotNull(page.ViewModel);
                Assert.Same(page.ViewModel, page.BindingContext);
                Assert.True(page.Content != null, pageInterface.Name);
            }
        }

        [Fact]
        public async Task ThePageShown_Appears_SoTheBarcodePageScansUntilItIsLeft()
        {
            var navigation = new NavigationManager();
            string scanned = null;
            // A main page is set first so that going back from the scan page has a page to return
            // to.
            navigation.SetMainPage<IAboutPage>(null);
            // The variable is cleared in finally, so later tests do not scan this text.
            Environment.SetEnvironmentVariable("DRAVEVIO_SCANNER_TEXT", "MA=7&SN=NM-24-000117");
            try
            {
                await navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters { ScanEndAction = code => scanned = code }, null);
                await ViewModelTests.Eventually(() => scanned != null);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRAVEVIO_SCANNER_TEXT", null);
            }
            // The scanner view is taken while the scan page is still shown, so its state can be
            // checked after leaving.
            var scanner = TestApp.ShownPage.Descendants().OfType<ZXingScannerView>().Single();
            await navigation.GoBackAsync();

            Assert.Equal("MA=7&SN=NM-24-000117", scanned);
            Assert.False(scanner.IsScanning);
            Assert.IsType<AboutPage>(TestApp.ShownPage);
        }
    }
}
