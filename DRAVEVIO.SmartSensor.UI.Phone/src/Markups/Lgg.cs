/*
 * Supplies a XAML property value by passing the markup's Text key to UIStatic.GetValue and
 * returning its result.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UIStatic =DRAVEVIO.SmartSensor.Logic.UIStatic;

namespace DRAVEVIO.SmartSensor.UI.Phone.Markups {
	public class Lgg: IMarkupExtension {
		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider) {
			return UIStatic.GetValue(this.Text);
		}
	}
}
