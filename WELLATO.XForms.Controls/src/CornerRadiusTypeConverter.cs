/*
 * Parses a comma-separated string of one, two or four numbers into a CornerRadius, read with the
 * invariant culture so a dot is always the decimal separator. Any other count, a null string, an
 * empty string or any part that does not parse falls through to the exception at the end.
 */
using WELLATO.XForms.Controls.Models;
using CornerRadius = WELLATO.XForms.Controls.Models.CornerRadius;
using System;
using Xamarin.Forms;
using System.Globalization;

namespace WELLATO.XForms.Controls
{
	public class CornerRadiusTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				string[] strArray = value.Split(',');
				double x;
				double y;
				double x2;
				double y2;
				switch (strArray.Length)
				{
					case 1:
						if (double.TryParse(strArray[0], NumberStyles.Number, CultureInfo.InvariantCulture, out x))
							return new CornerRadius(x);
						break;
					// Two values are each used twice: "4,8" becomes CornerRadius(4, 4, 8, 8).
					case 2:
						if (double.TryParse(strArray[0], NumberStyles.Number, CultureInfo.InvariantCulture, out x) && double.TryParse(strArray[1], NumberStyles.Number, CultureInfo.InvariantCulture, out y))
							return new CornerRadius(x, x, y, y);
						break;
					case 4:
						if (double.TryParse(strArray[0], NumberStyles.Number, CultureInfo.InvariantCulture, out x) && double.TryParse(strArray[1], NumberStyles.Number, CultureInfo.InvariantCulture, out y) && (double.TryParse(strArray[2], NumberStyles.Number, CultureInfo.InvariantCulture, out x2) && double.TryParse(strArray[3], NumberStyles.Number, CultureInfo.InvariantCulture, out y2)))
							return new CornerRadius(x, y, x2, y2);
						break;
				}
			}

			// Also reached for three values, such as "1,2,3".
			throw new InvalidOperationException(string.Format("Cannot convert \"{0}\" into {1}", value, typeof(Thickness)));
		}
	}
}
