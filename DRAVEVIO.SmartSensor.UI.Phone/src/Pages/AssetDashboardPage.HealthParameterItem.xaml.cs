/*
 * Builds one health-parameter cell for the asset dashboard in code: a three-column grid holding a
 * right-aligned name label, a status circle, and a value label with an error indicator. No binding
 * sets a Source, so all of them read Name, Status, Value and QualityFlag from whatever
 * BindingContext the returned view inherits. Styles, sizes, spacing and converters come from
 * FindResource by key, and each cast throws if a key yields another type. The cell gets its own
 * name scope so its parts can be found by name.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using WELLATO.XForms.Controls;
using Label = WELLATO.XForms.Controls.Label;
using Image = WELLATO.XForms.Controls.Image;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        /// <summary>
        /// Each call builds a new view tree, so every dashboard item gets its own instance.
        /// </summary>
        private ContentView CreateDataField()
        {
            ContentView mainDataItemField = new ContentView();

            // Star widths split the width left after two ColumnSpacing gaps as 1 : 0.1 : 1; with
            // 210 units left, that gives 100, 10 and 100.
            Grid mainDataItemGrid = new Grid()
            {
                ColumnSpacing = (double)FindResource("DataFieldSpacing"),
                WidthRequest= (double)FindResource("DataFieldItemWidth"),
                
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            Label titleLabel = new Label
            {
                Style = (Style)FindResource("DataFieldTitleLabelStyle"),
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "HealthParamText"
            };
            // No column is set on the title, so it defaults to column 0.
            titleLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            mainDataItemGrid.Children.Add(titleLabel); 


            Image statusCircle = new Image()
            {
                AutomationId = "HealthParamStatus",
            };
            // The Status value is turned into an image source by the converter, and the circle
            // goes in the narrow middle column.
            statusCircle.SetBinding(Image.SourceProperty, new Binding() { Path = "Status", Converter = (IValueConverter)FindResource("StatusCircleConverter") });
            statusCircle.SetValue(Grid.ColumnProperty, 1);

            // The circle's visibility reads the same QualityFlag as the error indicator, through
            // the same converter, but this binding passes "Inverse" and the indicator's does not.
            statusCircle.SetBinding(IsVisibleProperty, new Binding() { Path = "QualityFlag", Converter = (IValueConverter)FindResource("QualityIndexConverter"), ConverterParameter = "Inverse" });
            statusCircle.WidthRequest = 14;
            statusCircle.HeightRequest = 14;
            statusCircle.HorizontalOptions = LayoutOptions.End;
            statusCircle.VerticalOptions = LayoutOptions.Center;
            mainDataItemGrid.Children.Add(statusCircle);

            StackLayout valueAndIconLayuot = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = (double)FindResource("DataFieldSpacing")                
            };
            valueAndIconLayuot.SetValue(Grid.ColumnProperty, 2);

            Label valueLabel = new Label()
            {
                Style=(Style)FindResource("DataFieldValueLabelStyle"),
                AutomationId = "HealthParamValue",
            };

            // The converter gets the field view itself as its parameter, not a string.
            valueLabel.SetBinding(Label.TextProperty, new Binding() { Path = "Value", Converter = (IValueConverter)FindResource("DataFieldValueConverter"), ConverterParameter = mainDataItemField });

            valueAndIconLayuot.Children.Add(valueLabel);

            var errorIndicator = new ErrorIndicatorView()
            {
                HeightRequest = 18,
                WidthRequest = 18
            };
            errorIndicator.StyleId = "errorIndicator";
            errorIndicator.SetBinding(IsVisibleProperty, new Binding() { Path = "QualityFlag", Converter = (IValueConverter)FindResource("QualityIndexConverter") });
            // The indicator's visibility and its message both come from QualityFlag through the
            // same converter.
            errorIndicator.SetBinding(ErrorIndicatorView.ErrorMessageProperty, new Binding() { Path = "QualityFlag", Converter = (IValueConverter)FindResource("QualityIndexConverter") });
            errorIndicator.HorizontalOptions = LayoutOptions.End;
            errorIndicator.VerticalOptions = LayoutOptions.Center;
            errorIndicator.AutomationId = "HealthQualityIndexImage";
            valueAndIconLayuot.Children.Add(errorIndicator);

            mainDataItemGrid.Children.Add(valueAndIconLayuot);

            // Registering both views in a scope attached to the field lets name lookups from
            // inside this cell resolve "dataField" and "errorIndicator".
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(mainDataItemField, nameScope);
            nameScope.RegisterName("dataField", mainDataItemField);
            nameScope.RegisterName("errorIndicator", errorIndicator);

            // This StyleId matches the name registered for the field.
            mainDataItemField.StyleId = "dataField";
            mainDataItemField.Margin = (Thickness)FindResource("DataFieldItemMargin");
            mainDataItemField.BackgroundColor = Color.White;
            mainDataItemField.Content = mainDataItemGrid;

            // Centers the grid inside the white field.
            mainDataItemGrid.HorizontalOptions = LayoutOptions.Center;
            
            return mainDataItemField;
        }
    }
}
