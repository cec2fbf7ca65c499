/*
 * Xamarin.Forms page whose XAML is compiled at build time; it passes the SensorScanViewModel type
 * and a true flag to PageBase.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SensorScanPage : PageBase, ISensorScanPage
	{
	    public SensorScanPage () : base(typeof(SensorScanViewModel), true)
	    {
	        // Builds the controls declared in the XAML, after the PageBase constructor has run.
	        InitializeComponent();
	    }
	}
}
