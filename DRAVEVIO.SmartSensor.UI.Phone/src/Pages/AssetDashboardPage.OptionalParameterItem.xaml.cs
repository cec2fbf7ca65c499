/*
 * Builds the item template for optional parameters on the asset dashboard: a two-column grid with
 * a right-aligned label bound to Name and a label bound to Value. Its styles, spacing and value
 * converter come from FindStaticResource, which checks the page's resources, then the
 * application's, and returns null when neither has the key.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Utils;
using Mapsui;
using Mapsui.Geometries;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        private DataTemplate CreateDataFieldTemplate()
        {
            // The factory runs for each item, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var dataField = new Grid
                {
                    StyleId = "dataField",
                    Margin = (Thickness)FindStaticResource("DataFieldItemMargin"),
                    ColumnSpacing = (double)FindStaticResource("DataFieldSpacing"),
                    AutomationId = "OptionalParam"
                };

                var titleLabel = new WELLATO.XForms.Controls.Label();
                titleLabel.SetBinding(Label.TextProperty, "Name");
                titleLabel.Style = (Style)FindStaticResource("DataFieldTitleLabelStyle");
                titleLabel.HorizontalOptions = LayoutOptions.End;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.HorizontalTextAlignment = TextAlignment.End;
                titleLabel.AutomationId = "OptionalParamTitle";
                dataField.Children.Add(titleLabel);

                var valueLabel = new WELLATO.XForms.Controls.Label();
                // The title label has no column set, so it sits in column 0, left of the value.
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, new Binding("Value",
                    converter: (IValueConverter)FindStaticResource("DataFieldValueConverter"),
                    converterParameter: dataField));
                valueLabel.VerticalOptions = LayoutOptions.Center;
                valueLabel.Style = (Style)FindStaticResource("DataFieldValueLabelStyle");
                valueLabel.AutomationId = "OptionalParamText";
                dataField.Children.Add(valueLabel);

                return dataField;
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            // A page resource overrides an application resource with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
