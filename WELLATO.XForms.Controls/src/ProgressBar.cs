/*
 * Draws a progress bar as a Grid holding a single BoxView, whose width (horizontal) or height
 * (vertical) is sized to Value's share of the MinValue to MaxValue range. Changes to Value,
 * MinValue, MaxValue or the grid's size recompute that length. ProgressColor and Orientation
 * changes restyle the bar.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class ProgressBar : Xamarin.Forms.Grid
    {
		public static readonly BindableProperty ValueProperty =
		BindableProperty.Create(
			propertyName: "Value",
			returnType: typeof(double),
			declaringType: typeof(ProgressBar),
			defaultValue: 0.0,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => { ((ProgressBar)bindable).SetValue(); });

		public static readonly BindableProperty MinValueProperty =
		BindableProperty.Create(
			propertyName: "MinValue",
			returnType: typeof(double),
			declaringType: typeof(ProgressBar),
			defaultValue: 0.0,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => { ((ProgressBar)bindable).SetValue(); });

		public static readonly BindableProperty MaxValueProperty =
		BindableProperty.Create(
			propertyName: "MaxValue",
			returnType: typeof(double),
			declaringType: typeof(ProgressBar),
			defaultValue: 100.0,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => { ((ProgressBar)bindable).SetValue(); });

		public static readonly BindableProperty ProgressColorProperty =
		BindableProperty.Create(
			propertyName: "ProgressColor",
			returnType: typeof(Color),
			declaringType: typeof(ProgressBar),
			defaultValue: Color.Blue,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => { ((ProgressBar)bindable).SetColor(); });

		public static readonly BindableProperty OrientationProperty =
		BindableProperty.Create(
			propertyName: "Orientation",
			returnType: typeof(ProgressBarOrientation),
			declaringType: typeof(ProgressBar),
			defaultValue: ProgressBarOrientation.Horizontal,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => { ((ProgressBar)bindable).SetOrientation(); });

        public double Value
        {
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
        }

        public double MinValue
        {
			get { return (double)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
			get { return (double)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
        }

        public Color ProgressColor
        {
			get { return (Color)GetValue(ProgressColorProperty); }
			set { SetValue(ProgressColorProperty, value); }
        }

        public ProgressBarOrientation Orientation
        {
			get { return (ProgressBarOrientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
        }

        private BoxView _bar;

		/// <summary>
		/// Display applies the default color, orientation and length. The length step is skipped at
		/// first because Width and Height are not yet positive, so the SizeChanged handler
		/// recomputes it once the grid is laid out.
		/// </summary>
		public ProgressBar() : base()
        {
            _bar = new BoxView();
            Children.Add(_bar);
            Display();
			SizeChanged += (s, e) => { SetValue (); };
        }

        private void Display()
        {
            SetColor();
            SetOrientation();
            SetValue();
        }

        private void SetColor()
        {
            _bar.BackgroundColor = ProgressColor;
        }

        /// <summary>
        /// Horizontal bars start at the left edge and fill the height; vertical bars sit at the
        /// bottom and grow upward while filling the width. The length request is reset to 0 until
        /// SetValue sizes the bar again.
        /// </summary>
        private void SetOrientation()
        {
            if (Orientation == ProgressBarOrientation.Horizontal)
            {
                _bar.HorizontalOptions = LayoutOptions.Start;
                _bar.VerticalOptions = LayoutOptions.Fill;
                _bar.WidthRequest = 0;
            }
            else
            {
                _bar.HorizontalOptions = LayoutOptions.Fill;
                _bar.VerticalOptions = LayoutOptions.End;
                _bar.HeightRequest = 0;
            }
        }

        /// <summary>
        /// Length is the available extent times (Value - MinValue) / (MaxValue - MinValue): with
        /// Width 200, MinValue 0, MaxValue 100 and Value 25, the bar requests 50. Values outside
        /// the range are not clamped, and MaxValue must differ from MinValue.
        /// </summary>
        private void SetValue()
        {

            if (Orientation == ProgressBarOrientation.Horizontal)
            {
                if (Width > 0)
                {
                    double size = Width * (Value - MinValue) / (MaxValue - MinValue);
                    // Skipping equal sizes avoids a size request, and the layout pass it triggers,
                    // when nothing changed.
                    if (_bar.WidthRequest != size)
                    {
                        _bar.WidthRequest = size;
                    }
                }
            }
            else
            {
                if (Height > 0)
                {
                    double size = Height * (Value - MinValue) / (MaxValue - MinValue);
                    if (_bar.HeightRequest != size)
                    {
                        _bar.HeightRequest = size;
                    }
                }

				// On Windows, a vertical update also calls ForceLayout on the grid, even when the
				// height did not change.
				if (Device.OS == TargetPlatform.Windows) 
				{
					ForceLayout ();
				}
            }
        }
    }
}
