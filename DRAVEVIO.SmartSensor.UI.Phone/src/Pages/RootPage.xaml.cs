/*
 * Hosts a navigation menu as the master and a navigation stack as the detail. Whenever the stack's
 * current page changes, the menu closes, and the swipe gesture is enabled only if that page is a
 * PageBase with HasMenu.
 */
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        private NavigationPage navigationPage;

        public RootPage(PageBase mainPage)
        {
            this.InitializeComponent();
            // The menu sits beside the detail in landscape.
            this.MasterBehavior = MasterBehavior.SplitOnLandscape;
            this.SetNavigationPage(new NavigationPage(mainPage));
        }

        public void SetNavigationPage(NavigationPage navigationPage)
        {
            // A new NavigationMenu is created on every call.
            this.Master = new NavigationMenu();       

            this.navigationPage = navigationPage;
            if (this.Detail != null)
            {
                // The handler is removed from the old detail so that it stops driving menu state
                // after the replacement.
                this.Detail.PropertyChanged -= OnPropertyChanged;
            }

            this.Detail = navigationPage;
            if (navigationPage != null)
            {
                navigationPage.PropertyChanged += OnPropertyChanged;
            }
            // This applies menu state for the new stack's current page straight away.
            this.OnCurrentPageChanged();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName)
            {
                this.OnCurrentPageChanged();
            }
        }

        private void OnCurrentPageChanged()
        {
            // The menu closes on every page change. Pages that are not PageBase keep the previous
            // gesture setting.
            this.IsPresented = false;
            if (this.navigationPage != null)
            {
                var page = this.navigationPage.CurrentPage as PageBase;
                if (page != null)
                {
                    this.IsGestureEnabled = page.HasMenu;
                }
            }
        }

        public override bool ShouldShowToolbarButton()
        {
            // Returning false hides the toolbar button that would open the menu.
            return false;
        }
    }
}
