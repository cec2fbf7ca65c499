/*
 * A horizontal dropdown that wraps a picker and a down-arrow element declared in the companion
 * XAML. Tapping anywhere on the layout focuses the picker, the enabled state is copied onto the
 * picker and the arrow, and selection changes are raised again from the control itself. Items
 * hands out the picker's own item list, while the other settings live in bindable properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dropdown : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource",
            typeof(IList), typeof(Dropdown));

        /// <summary>
        /// Defaults to -1, the picker convention for no selection, and binds two-way by default.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex",
           typeof(int), typeof(Dropdown), -1, BindingMode.TwoWay);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor",
          typeof(Color), typeof(Dropdown), Color.Default);

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize",
         typeof(double), typeof(Dropdown), -1.0);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily",
            typeof(string), typeof(Dropdown));

        public Dropdown()
        {
            InitializeComponent();

            base.Orientation = StackOrientation.Horizontal;
            // Focusing the picker opens its choices, so a tap on the arrow or the padding works
            // like a tap on the picker.
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => picker.Focus()) });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only IsEnabled is forwarded; a disabled control shows the arrow at half opacity.
            if (propertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                picker.IsEnabled = IsEnabled;
                downArrow.Opacity = IsEnabled ? 1 : 0.5;
            }
        }

        /// <summary>
        /// Raised with this control as sender, so subscribers get the Dropdown rather than the
        /// inner picker.
        /// </summary>
        void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
        }

        public IList ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IList; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public string FontFamily
        {
            get { return GetValue(FontFamilyProperty) as string; }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Hides the base property with a getter only, so code typed as Dropdown cannot undo the
        /// horizontal layout set in the constructor.
        /// </summary>
        public new StackOrientation Orientation
        {
            get { return base.Orientation; }
        }

        public IList<string> Items
        {
            // The picker's live list, so changes made through it change the picker's entries
            // directly.
            get { return picker.Items; }
        }

        public event System.EventHandler SelectedIndexChanged;
    }
}
