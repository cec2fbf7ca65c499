/*
 * Filters the text of entries that use the numeric keyboard each time Text changes. Only digits,
 * '.' and ',' are kept. The first separator becomes the local decimal separator, and any later
 * separators are dropped. The cleaned value is written back only when it differs, so the
 * write-back triggers one more pass that finds nothing to change and stops there.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class Entry : WELLATO.XForms.Controls.Entry
    {
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == Xamarin.Forms.Entry.TextProperty.PropertyName)
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            // Entries with any other keyboard keep their text as typed.
            if (Keyboard == Keyboard.Numeric)
            {
                var newValue = GetValidatedNumericValue(Text);
                if (newValue != Text)
                {
                    Text = newValue;
                }
            }
        }

        private string GetValidatedNumericValue(string value)
        {
            if (value == null) return null;

            // For example, "a1,2.3" matches 1 , 2 . 3 and becomes "1" plus the local separator
            // plus "23".
            var matches = new Regex(@"[\d.,]").Matches(value);
            var sb = new StringBuilder();
            var separatorAdded = false;

            foreach (Match match in matches)
            {
                if (match.Value == "." || match.Value == ",")
                {
                    if (!separatorAdded)
                    {
                        separatorAdded = true;
                        // Index refers to the unfiltered string, so ",5" becomes "0" plus the
                        // separator plus "5", while "a,5" gets no leading zero because its comma
                        // is at index 1.
                        if (match.Index == 0)
                        {
                            sb.Append(0);
                        }
                        
                        sb.Append(LocalizeUtils.LocalDecimalSeparator);
                    }
                }
                else
                {
                    sb.Append(match.Value);
                }
            }

            return sb.ToString();
        }
    }
}
