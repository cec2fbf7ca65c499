/*
 * A checkbox control built on SelectableControl that adds a bindable Text label.
 */
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBox : SelectableControl
	{
		/// <summary>
		/// Defaults to two-way binding, so changes to Text flow back to a bound source.
		/// </summary>
		public static readonly BindableProperty TextProperty = 
			BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), 
			defaultBindingMode: BindingMode.TwoWay);

		public CheckBox ()
		{
			InitializeComponent ();
		}

        public string Text
        {
            // Returns null when the stored value is not a string.
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
	}
}
