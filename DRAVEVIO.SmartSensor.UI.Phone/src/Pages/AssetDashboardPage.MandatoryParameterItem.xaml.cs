/*
 * Builds the item template for mandatory parameters: a grid with a name label in column 0 and a
 * value label in column 1, bound to the item's Name and Value. Styles, sizes and the value
 * converter are fetched by key, from the page's own resources first and the application's
 * otherwise.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
	public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
	{
		private DataTemplate CreateMandatoryParamTemplate()
		{
			// The factory runs once per created item view, so each item gets its own grid and
			// labels.
			return new DataTemplate(() =>
			{
				var dataField = new Grid
				{
					StyleId = "dataField",
					Margin = (Thickness)LookupStaticResource("DataFieldItemMargin"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = (double)LookupStaticResource("DataFieldItemWidth"),
					ColumnSpacing = (double)LookupStaticResource("DataFieldSpacing"),
					AutomationId = "MandatoryParam"
				};

				// No column is set, so this label stays in the grid's default column 0.
				var nameLabel = new WELLATO.XForms.Controls.Label();
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
				nameLabel.Style = (Style)LookupStaticResource("DataFieldTitleNoPlaceholder");
				nameLabel.HorizontalTextAlignment = TextAlignment.End;
				nameLabel.VerticalOptions = LayoutOptions.Center;
				nameLabel.VerticalTextAlignment = TextAlignment.Center;
				nameLabel.AutomationId = "MandatoryParamText";
				dataField.Children.Add(nameLabel);

				var valueLabel = new WELLATO.XForms.Controls.Label();
				// The converter receives this item's own grid as its parameter.
				valueLabel.SetBinding(Label.TextProperty, new Binding(
					"Value",
					converter: (IValueConverter)LookupStaticResource("DataFieldValueConverter"),
					converterParameter: dataField));
				Grid.SetColumn(valueLabel, 1);
				valueLabel.Style = (Style)LookupStaticResource("DataFieldValueNoPlaceholder");
				valueLabel.AutomationId = "MandatoryParamTitle";
				valueLabel.VerticalOptions = LayoutOptions.Center;
				valueLabel.VerticalTextAlignment = TextAlignment.Center;
				dataField.Children.Add(valueLabel);

				return dataField;
			});
		}

		private object LookupStaticResource(string key)
		{
			object value;
			// Page resources win; the application dictionary is consulted only when the page has
			// no dictionary or lacks the key.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
