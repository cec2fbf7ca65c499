/*
 * Builds, in code, the dashboard panel that lists operational parameters. A two-row grid holds a
 * localized title, a scrollable list bound to "DataSource", and a stack of two image buttons whose
 * tap commands come from the page's binding context. Each list entry is produced by a nested
 * loader that instantiates the page's "loadDataTemplate" resource. Loaders receive the owning page
 * through root and a chain of enclosing objects through parentValues, and both must be assigned
 * before LoadDataTemplate is called.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    using System;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
    using DRAVEVIO.SmartSensor.UI.Phone.Markups;
    using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Controls = WELLATO.XForms.Controls;

    /// <summary>
    /// Partial AssetDashboardPage Class
    /// </summary>
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        /// <summary>
        /// Builds the operational parameters panel of the dashboard.
        /// </summary>
        private sealed partial class OperationalParametersTemplate
        {
            /// <summary>
            /// Enclosing objects, innermost first; WithParents reads its Length, so it must be
            /// non-null before LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues;
            internal AssetDashboardPage root;

            /// <summary>
            /// Row 0 is a fixed 40-unit title row and row 1 takes the remaining height; the scroll
            /// view and the button stack both sit in row 1, and the stack is added after the scroll
            /// view, so it is drawn on top of the list.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid { Padding = new Thickness(0, 0, 0, 35) };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                // The title text comes from the Lgg markup extension, evaluated directly with a
                // null service provider, and the style comes from page resources first and
                // application resources second.
                var titleLabel = new Controls.Label
                {
                    Text = (string)new Lgg { Text = "Title_OperationalParameters" }.ProvideValue(null),
                    Style = (Style)FindResource("TitleStyle"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    AutomationId = "OperationalParamsTitleLabel"
                };
                Grid.SetRow(titleLabel, 0);
                grid.Children.Add(titleLabel);

                var scrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(scrollView, 1);

                var itemsControl = new Controls.ItemsControl { AutomationId = "OperationalParamsList" };
                // The path is resolved against the BindingContext that the items control inherits.
                itemsControl.SetBinding(Controls.ItemsControl.ItemsSourceProperty, "DataSource");

                var itemTemplateLoader = new OperationalParameterItemTemplate { root = root };
                var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
                // Assigned after the DataTemplate is created but before the control is attached,
                // so it is in place by the time the template delegate builds entries.
                itemTemplateLoader.parentValues = WithParents(itemTemplate, itemsControl, scrollView, grid);
                itemsControl.ItemTemplate = itemTemplate;

                scrollView.Content = itemsControl;
                grid.Children.Add(scrollView);

                var buttonsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 10, -30)
                };
                Grid.SetRow(buttonsLayout, 1);

                var trendDataButton = new Controls.ContentControl
                {
                    HeightRequest = 60,
                    AutomationId = "TrendDataPageButton",
                    Content = new Image { Source = "chart_button" }
                };
                // With source set to root, the command is looked up as Commands["ShowTrendData"]
                // on the page's BindingContext rather than on the panel's context.
                trendDataButton.SetBinding(
                    Controls.ContentControl.TappedCommandProperty,
                    new Binding("BindingContext.Commands[ShowTrendData]", source: root));
                buttonsLayout.Children.Add(trendDataButton);

                var loadMeasurementButton = new Controls.ContentControl
                {
                    HeightRequest = 60,
                    AutomationId = "AssetDashboardLoadMeasurementButton",
                    Content = new Image { Source = "loadmeasurement" }
                };
                loadMeasurementButton.SetBinding(
                    Controls.ContentControl.TappedCommandProperty,
                    new Binding("BindingContext.Commands[LoadMeasurement]", source: root));
                buttonsLayout.Children.Add(loadMeasurementButton);

                grid.Children.Add(buttonsLayout);
                return grid;
            }

            /// <summary>
            /// Puts the new parents first and the inherited chain after them: with 4 parents and 2
            /// inherited values the result holds 6, with the inherited ones at indexes 4 and 5.
            /// </summary>
            private object[] WithParents(params object[] parents)
            {
                var values = new object[parents.Length + parentValues.Length];
                Array.Copy(parents, values, parents.Length);
                Array.Copy(parentValues, 0, values, parents.Length, parentValues.Length);
                return values;
            }

            /// <summary>
            /// Tries the page's own dictionary first and uses Application.Current.Resources only
            /// when root, its Resources or the key is absent.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Builds a single operational parameter entry.
            /// </summary>
            internal sealed partial class OperationalParameterItemTemplate
            {
                internal object[] parentValues;
                internal AssetDashboardPage root;

                /// <summary>
                /// The operational parameter row is the page's loadDataTemplate resource.
                /// </summary>
                internal object LoadDataTemplate() => ((DataTemplate)root.Resources["loadDataTemplate"]).CreateContent();
            }
        }
    }
}
