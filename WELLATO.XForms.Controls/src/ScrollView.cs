/*
 * Adds a bindable IsBouncingEnabled flag, off by default, to the platform scroll view; this class
 * only stores the value and applies no behavior itself.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class ScrollView : Xamarin.Forms.ScrollView
    {
        public static readonly BindableProperty IsBouncingEnabledProperty =
            BindableProperty.Create(nameof(IsBouncingEnabled), typeof(bool), typeof(ScrollView), false);

        public bool IsBouncingEnabled
        {
            get { return (bool)GetValue(IsBouncingEnabledProperty); }
            set { SetValue(IsBouncingEnabledProperty, value); }
        }
    }
}
