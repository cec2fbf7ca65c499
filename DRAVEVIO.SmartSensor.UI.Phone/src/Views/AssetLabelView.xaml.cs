/*
 * A Xamarin.Forms control built from compiled XAML that exposes two bindable properties, a string
 * Label and a bool ShowIcon, which bindings or callers set through the CLR wrappers below.
 */
using WELLATO.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssetLabelView : ContentControl
    {
        /// <summary>
        /// Bindable property behind Label; it defaults to null and binds one-way, so a bound source
        /// updates the control but the control does not write back.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(propertyName: "Label",
                                                                                            returnType: typeof(string),
                                                                                            declaringType: typeof(AssetLabelView),
                                                                                            defaultValue: null,
                                                                                            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Bindable property behind ShowIcon; it defaults to true, so an instance reads true until
        /// a binding or setter changes it.
        /// </summary>
        public static readonly BindableProperty ShowIconProperty = BindableProperty.Create(propertyName: "ShowIcon",
                                                                                            returnType: typeof(bool),
                                                                                            declaringType: typeof(AssetLabelView),
                                                                                            defaultValue: true,
                                                                                            defaultBindingMode: BindingMode.OneWay);



        public AssetLabelView()
		{
			// Loads the compiled XAML for this control; the visuals it declares exist only after
			// this call.
			InitializeComponent ();
		}
        public string Label
        {
            // The as cast yields null rather than throwing when the stored value is not a string.
            get { return GetValue(LabelProperty) as string; }
            set { SetValue(LabelProperty, value); }
        }
        public bool ShowIcon
        {
            // Unboxing cannot meet a null here, because the property was registered with a bool
            // default of true.
            get { return (bool)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }
    }
}
