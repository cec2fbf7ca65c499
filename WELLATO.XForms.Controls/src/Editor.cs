/*
 * Extends the platform multiline editor with a length cap: when a text change would exceed
 * MaxInputLength, the handler puts the previous text back.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class Editor : Xamarin.Forms.Editor
    {
        public static readonly BindableProperty MaxInputLengthProperty =
            BindableProperty.Create(nameof(MaxInputLength), typeof(int), typeof(Entry), default(int));

        public Editor()
        {
            this.TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e) {
            // Zero, the default, or a negative value disables the cap; a null new text compares
            // false.
            if (MaxInputLength > 0)
            {
                if (e?.NewTextValue?.Length > MaxInputLength)
                    Text = e.OldTextValue;
            }
        }

        public int MaxInputLength
        {
            get { return (int)GetValue(MaxInputLengthProperty); }
            set { SetValue(MaxInputLengthProperty, value); }
        }
    }
}
