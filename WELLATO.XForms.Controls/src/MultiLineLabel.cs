/*
 * Extends Label with a bindable MaxLines integer, defaulting to 0 and bound one-way; nothing in
 * this class reads the value itself.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class MultiLineLabel : Label
    {
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create("MaxLines", typeof(int), typeof(MultiLineLabel), 0, BindingMode.OneWay);

        public int MaxLines
        {
            get { return (int) GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }
    }
}
