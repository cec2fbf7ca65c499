/*
 * Extends the platform single-line entry with a bindable return-key choice, defaulting to Done,
 * and a length cap that reverts any text change that overruns it.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class Entry : Xamarin.Forms.Entry
    {
        /// <summary>
        /// Members carry explicit integer values, so their numbers stay fixed if entries are
        /// reordered.
        /// </summary>
        public enum ReturnKeyTypes
        {
            Default = 0,
            Go = 1,
            Next = 2,
            Search = 3,
            Send = 4,
            Done = 5
        }

        public static readonly BindableProperty ReturnKeyTypeProperty =
            BindableProperty.Create("ReturnKeyType", typeof(ReturnKeyTypes), typeof(Entry), ReturnKeyTypes.Done);

        public static readonly BindableProperty MaxInputLengthProperty =
            BindableProperty.Create(nameof(MaxInputLength), typeof(int), typeof(Entry), default(int));

        public Entry()
        {
            this.TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (MaxInputLength > 0)
            {
                // An overrun is undone whole, not trimmed: with a cap of 5, "hey" plus a pasted
                // "!!" makes 5 and stays, while "hello" plus "!" reverts to "hello".
                if (e?.NewTextValue?.Length > MaxInputLength)
                    Text = e.OldTextValue;
            }
        }

        public ReturnKeyTypes ReturnKeyType
        {
            get { return (ReturnKeyTypes)GetValue(ReturnKeyTypeProperty); }
            set { SetValue(ReturnKeyTypeProperty, value); }
        }

        public int MaxInputLength
        {
            get { return (int)GetValue(MaxInputLengthProperty); }
            set { SetValue(MaxInputLengthProperty, value); }
        }
    }
}
