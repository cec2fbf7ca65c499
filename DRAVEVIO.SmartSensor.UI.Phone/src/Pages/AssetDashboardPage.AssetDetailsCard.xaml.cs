/*
 * Builds the asset details card of the dashboard page in code and returns it as a Grid. The Grid
 * holds a vertical stack with the asset type title, a serial number block and a scroll view of
 * mandatory and optional value lists. A description button is laid over the stack in the
 * bottom-right corner. Most controls bind to paths under DataSource, so they show data from
 * whatever binding context the returned Grid receives. Styles, sizes and converters come from
 * FindResource, and item templates and the description command come from root, so root must be set
 * before LoadDataTemplate runs.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using WELLATO.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        /// <summary>
        ///     Builds the asset details view: type, serial number, value lists and description button.
        /// </summary>
        private sealed partial class AssetDetailsTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// The owning page: it supplies item templates, the first resource dictionary searched
            /// and the source of the description command binding. It must be assigned before
            /// LoadDataTemplate is called, because FindResource reads root.Resources.
            /// </summary>
            internal AssetDashboardPage root;

            internal object LoadDataTemplate()
            {
                // The Grid has no row or column definitions, so the details stack and the
                // description button share one cell and the button overlays the stack. The 35
                // bottom padding gives the button room, since its -30 bottom margin pushes it down
                // into that padding.
                var grid = new Grid
                {
                    Padding = new Thickness(0d, 5d, 0d, 35d)
                };

                var detailsLayout = new StackLayout();

                var assetTypeLabel = new WELLATO.XForms.Controls.Label();
                assetTypeLabel.SetBinding(Label.TextProperty, "DataSource.AssetType");
                assetTypeLabel.Style = (Style)FindResource("TitleStyle");
                assetTypeLabel.AutomationId = "AssetTypeLabel";
                detailsLayout.Children.Add(assetTypeLabel);

                var serialNumberLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0d,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The resource is cast directly to double, so a value of any other type throws an
                // InvalidCastException here.
                serialNumberLayout.HeightRequest = (double)FindResource("DataFieldItemHeightDouble");
                // Block visibility follows the SerialNumber value passed through the IsInitialized
                // converter, so the title and value labels appear or hide together.
                serialNumberLayout.SetBinding(
                    VisualElement.IsVisibleProperty,
                    new Binding("DataSource.SerialNumber", converter: (IValueConverter)FindResource("IsInitialized")));

                var serialNumberTitleLabel = new WELLATO.XForms.Controls.Label();
                // The title is resolved once through the Lgg markup extension with a null service
                // provider and assigned as plain text, not bound, so it does not change after the
                // card is built.
                serialNumberTitleLabel.Text = (string)new Markups.Lgg { Text = "Title_SerialNumber" }.ProvideValue(null);
                serialNumberTitleLabel.HorizontalOptions = LayoutOptions.Center;
                serialNumberTitleLabel.Style = (Style)FindResource("DataFieldTitleLabelStyle");
                serialNumberTitleLabel.AutomationId = "SerialNumberTextLabel";
                serialNumberLayout.Children.Add(serialNumberTitleLabel);

                var serialNumberValueLabel = new WELLATO.XForms.Controls.Label();
                serialNumberValueLabel.SetBinding(Label.TextProperty, "DataSource.SerialNumber");
                serialNumberValueLabel.HorizontalOptions = LayoutOptions.Center;
                serialNumberValueLabel.Style = (Style)FindResource("DataFieldValueLabelStyle");
                serialNumberValueLabel.AutomationId = "SerialNumberValueLabel";
                serialNumberLayout.Children.Add(serialNumberValueLabel);

                detailsLayout.Children.Add(serialNumberLayout);

                // Only the value lists go inside the ScrollView, so the asset type and serial
                // number stay in place while the lists scroll.
                var scrollView = new ScrollView();
                var valuesLayout = new StackLayout
                {
                    Spacing = 0d
                };

                var mandatoryValuesControl = new Views.GridItemsControl();
                mandatoryValuesControl.SetBinding(Views.GridItemsControl.ItemsSourceProperty, "DataSource.MandatoryValues");
                // Visibility is bound to the collection's HasAny property, so the grey two-column
                // panel is hidden or shown together with its items.
                mandatoryValuesControl.SetBinding(VisualElement.IsVisibleProperty, "DataSource.MandatoryValues.HasAny");
                mandatoryValuesControl.ColumnCount = 2;
                mandatoryValuesControl.RowSpacing = 0d;
                mandatoryValuesControl.ColumnSpacing = 10d;
                mandatoryValuesControl.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(12d));
                mandatoryValuesControl.BackgroundColor = Color.FromRgb(235, 235, 235);
                mandatoryValuesControl.AutomationId = "MandatoryParamsList";
                // The item templates come from root, so they resolve resources the same way this
                // template does.
                mandatoryValuesControl.ItemTemplate = root.CreateMandatoryParamTemplate();
                valuesLayout.Children.Add(mandatoryValuesControl);

                var optionalValuesControl = new WELLATO.XForms.Controls.ItemsControl();
                optionalValuesControl.SetBinding(WELLATO.XForms.Controls.ItemsControl.ItemsSourceProperty, "DataSource.OptionalValues");
                optionalValuesControl.Margin = new Thickness(0d, 10d);
                optionalValuesControl.AutomationId = "OptionalParamsList";
                optionalValuesControl.ItemTemplate = root.CreateDataFieldTemplate();
                valuesLayout.Children.Add(optionalValuesControl);

                scrollView.Content = valuesLayout;
                detailsLayout.Children.Add(scrollView);
                grid.Children.Add(detailsLayout);

                var descriptionButton = new WELLATO.XForms.Controls.ContentControl();
                // With root as the binding source, the path resolves against the page's
                // BindingContext rather than the card's data, and it fetches the command stored
                // under the ShowDescription key in its Commands indexer.
                descriptionButton.SetBinding(
                    WELLATO.XForms.Controls.ContentControl.TappedCommandProperty,
                    new Binding("BindingContext.Commands[ShowDescription]", source: root));
                descriptionButton.Margin = new Thickness(0d, 0d, 10d, -30d);
                descriptionButton.SetBinding(
                    VisualElement.IsVisibleProperty,
                    new Binding("DataSource.Description", converter: (IValueConverter)FindResource("IsInitialized")));
                descriptionButton.HorizontalOptions = LayoutOptions.End;
                descriptionButton.VerticalOptions = LayoutOptions.End;
                descriptionButton.WidthRequest = 60d;
                descriptionButton.HeightRequest = 60d;
                descriptionButton.AutomationId = "AssetDashboardShowDescriptionButton";
                descriptionButton.Content = new Image
                {
                    Source = "description_red"
                };
                grid.Children.Add(descriptionButton);

                return grid;
            }

            /// <summary>
            /// Searches only the root page's own dictionary, then the application dictionary. If
            /// root.Resources is null or lacks the key, the lookup falls through to
            /// Application.Current.Resources, whose indexer throws KeyNotFoundException when the
            /// key is also missing there.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            }
        }
    }
}
