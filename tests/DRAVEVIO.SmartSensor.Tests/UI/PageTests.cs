using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// The app's pages as NavigationManager makes them.
    /// </summary>
    [Collection("UI")]
    public class PageTests
    {
        public PageTests(TestApp app)
        {
        }

        [Fact]
        public void EveryPageInterfaceGivesANewPageWithItsViewModelBoundAndItsLayoutLoaded()
        {
            var get = typeof(DependencyService).GetMethods().Single(m => m.Name == nameof(DependencyService.Get) && m.IsGenericMethod);
            var pageInterfaces = typeof(IPage).Assembly.GetTypes()
                .Where(t => t.IsInterface && t != typeof(IPage) && typeof(IPage).IsAssignableFrom(t)).ToList();
            Assert.Equal(28, pageInterfaces.Count);
            foreach (var pageInterface in pageInterfaces)
            {
                var page = get.MakeGenericMethod(pageInterface).Invoke(null, new object[] { DependencyFetchTarget.NewInstance }) as PageBase;
                Assert.True(page != null, pageInterface.Name);
                Assert.IsAssignableFrom(pageInterface, page);
                Assert.NotSame(page, get.MakeGenericMethod(pageInterface).Invoke(null, new object[] { DependencyFetchTarget.NewInstance }));
                Assert.NotNull(page.ViewModel);
                Assert.Same(page.ViewModel, page.BindingContext);
                Assert.True(page.Content != null, pageInterface.Name);
            }
        }
    }
}
