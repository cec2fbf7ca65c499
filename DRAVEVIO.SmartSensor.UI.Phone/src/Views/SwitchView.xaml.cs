/*
 * Code-behind for a switch view that takes its behaviour from SelectableControl and only loads its
 * XAML layout.
 */
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SwitchView : SelectableControl
	{
		public SwitchView()
		{
            InitializeComponent();
		}
	}
}
