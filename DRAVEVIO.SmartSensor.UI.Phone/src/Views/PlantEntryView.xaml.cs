/*
 * A reusable input row, laid out as a StackLayout, whose parts come from compiled XAML and are set
 * through four bindable properties. Focusing the entry turns the `seperator` element red, and
 * losing focus restores its resting color.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantEntryView : StackLayout
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(string), typeof(PlantEntryView), null, BindingMode.OneWay);
        public static readonly BindableProperty PlaceHolderTextPropert = BindableProperty.Create("PlaceHolderText", typeof(string), typeof(PlantEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// Defaults to one-way, so values flow from the binding source into the view unless a
        /// binding sets its own mode.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create("EntryText", typeof(string), typeof(PlantEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// Defaults to 0 when no value is set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(PlantEntryView), 0, BindingMode.OneWay);

        public PlantEntryView()
        {
            // Creates the XAML-declared elements, including `seperator`; the focus handlers rely
            // on it having run first.
            InitializeComponent();
        }

        void OnEntryFocused(object sender, EventArgs e)
        {
            seperator.BackgroundColor = Color.Red;
        }

        void OnEntryUnfocused(object sender, EventArgs e)
        {
            // Restores the resting color, given as an ARGB hex string.
            seperator.BackgroundColor = Color.FromHex("#99484545");
        }

        public String ImageSource
        {
            get { return (String)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public String PlaceHolderText
        {
            // Reads and writes through `PlaceHolderTextPropert`, which is registered under the
            // name "PlaceHolderText".
            get { return (String)GetValue(PlaceHolderTextPropert); }
            set { SetValue(PlaceHolderTextPropert, value); }
        }

        public String EntryText
        {
            get { return (String)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
    }
}
