/*
 * Label that can show its Text through a composite format string, parsing the text as a number
 * first so numeric format specifiers apply. GetFormattedText combines TextFormat, Text and
 * SelectedCultureInfo. The culture property has no default, so a null value leaves parsing and
 * formatting to the current culture.
 */
using System.Globalization;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class Label : Xamarin.Forms.Label
	{
		/// <summary>
		/// Returns Text unchanged when TextFormat is null or empty. Otherwise, with TextFormat
		/// {0:N2} and the invariant culture, Text 1234.5 parses and yields 1,234.50. Text abc fails
		/// to parse, so the raw string is passed to the format instead.
		/// </summary>
		public string GetFormattedText()
		{
			if (!string.IsNullOrEmpty(TextFormat))
			{
				var number = default(double);

				// parse number from text
				if (!double.TryParse(Text, NumberStyles.Any, SelectedCultureInfo, out number))
				{
					return string.Format(SelectedCultureInfo, TextFormat, Text);
				}

				return string.Format(SelectedCultureInfo, TextFormat, number);
			}

			return Text;
		}

		public static readonly BindableProperty IsUnderlinedProperty =
			BindableProperty.Create(propertyName: "IsUnderlined", returnType: typeof(bool),
				declaringType: typeof(Label), defaultValue: false);

		public static readonly BindableProperty PlaceholderProperty =
			BindableProperty.Create(propertyName: "Placeholder", returnType: typeof(string),
				declaringType: typeof(Label), defaultValue: string.Empty);

		public static readonly BindableProperty TextFormatProperty =
			BindableProperty.Create(propertyName: "TextFormat", returnType: typeof(string),
				declaringType: typeof(Label), defaultValue: string.Empty);

		public static readonly BindableProperty SelectedCultureInfoProperty =
			BindableProperty.Create("SelectedCultureInfo", typeof(CultureInfo), typeof(Label));

		public bool IsUnderlined
		{
			get { return (bool)GetValue(IsUnderlinedProperty); }
			set { SetValue(IsUnderlinedProperty, value); }
		}

		public string Placeholder
		{
			get { return (string)GetValue(PlaceholderProperty); }
			set { SetValue(PlaceholderProperty, value); }
		}

		public string TextFormat
		{
			get { return (string)GetValue(TextFormatProperty); }
			set { SetValue(TextFormatProperty, value); }
		}

		public CultureInfo SelectedCultureInfo
		{
			get { return (CultureInfo)GetValue(SelectedCultureInfoProperty); }
			set { SetValue(SelectedCultureInfoProperty, value); }
		}
	}
}
