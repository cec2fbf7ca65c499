/*
 * Markup extension that uses Text as a localization key, optionally uppercases the result with
 * invariant rules, and then places it into StringFormat as {0}. A null lookup result skips both
 * steps and is returned as null.
 */
using System;

using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Markups
{
    [ContentProperty("Text")]
    public sealed class Lgg : IMarkupExtension
    {
        /// <summary>
        /// The localization service is fetched once when the type is first used and is shared by
        /// every instance.
        /// </summary>
        static ILocalization Localization = DependencyService.Get<ILocalization>();

        public string Text { get; set; }

        public bool IsUpper { get; set; }

        public string StringFormat { get; set; }


        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var text = Localization.GetString(Text);

            if (text != null && IsUpper)
            {
                text = text.ToUpperInvariant();
            }
 
            if (text != null && StringFormat != null)
            {
                // Uppercasing happens before formatting, so the literal parts of StringFormat keep
                // their case. For example, "{0}:" with text "Name" and IsUpper gives "NAME:".
                text = string.Format(StringFormat, text);
            }

            return text;
        }
    }
}
