/*
 * Page for the join-organization wizard that loads compiled XAML and gives PageBase the
 * JoinOrganizationWizardViewModel type. After loading, it keeps a reference to the element named
 * "self".
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class JoinOrganizationWizardPage : global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IJoinOrganizationWizardPage, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase self;
        
        /// <summary>
        /// The view-model type and the flag are handed to PageBase, which interprets them.
        /// </summary>
        public JoinOrganizationWizardPage() : 
                base(typeof(global::DRAVEVIO.SmartSensor.Logic.ViewModels.JoinOrganizationWizardViewModel), true) {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Names resolve only after LoadFromXaml, so the lookup of "self" has to come second.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::DRAVEVIO.SmartSensor.UI.Phone.Pages.JoinOrganizationWizardPage));
            this.self = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase>(this, "self");
        }
    }
}
