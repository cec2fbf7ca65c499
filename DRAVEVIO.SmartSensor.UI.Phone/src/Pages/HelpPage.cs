/*
 * Help screen that loads its layout from compiled XAML and hands HelpViewModel as its view-model
 * type to PageBase.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class HelpPage : global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IHelpPage, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase self;
        
        /// <summary>
        /// The view-model type and the flag go to PageBase, which decides what to do with them.
        /// </summary>
        public HelpPage() : 
                base(typeof(global::DRAVEVIO.SmartSensor.Logic.ViewModels.HelpViewModel), true) {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// The lookup of "self" must follow LoadFromXaml, because named elements exist only once
        /// the XAML has been loaded.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::DRAVEVIO.SmartSensor.UI.Phone.Pages.HelpPage));
            this.self = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase>(this, "self");
        }
    }
}
