/*
 * Product information page that loads compiled XAML and gives PageBase the ProductInfoViewModel
 * type; no named elements are looked up after loading.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    using System;
    using Xamarin.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ProductInfoPage : global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IProductInfoPage, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPage {
        
        /// <summary>
        /// PageBase receives the view-model type and the flag and decides how to use them.
        /// </summary>
        public ProductInfoPage() : 
                base(typeof(global::DRAVEVIO.SmartSensor.Logic.ViewModels.ProductInfoViewModel), true) {
            this.InitializeComponent();
        }
        
        private void OnListViewItemTapped(object sender, EventArgs e)
        {
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::DRAVEVIO.SmartSensor.UI.Phone.Pages.ProductInfoPage));
        }
    }
}
