/*
 * Builds, in code, the visual tree for one sensor slide of the asset dashboard: a title, a list of
 * sensor parameters and a firmware update button. LoadDataTemplate creates the controls and wires
 * their bindings. FindStaticResource resolves style and size keys from parentValues first, then
 * from application resources. The slide's binding context supplies the list items, while the
 * button binds to the page's binding context through root. Rows are built by a nested
 * SensorParameterItemTemplate, which receives a longer parentValues chain and the same root.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using WELLATO.XForms.Controls;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        private sealed partial class SensorSlideTemplate
        {
            /// <summary>
            /// Ancestor objects searched in order for resources, so earlier entries take
            /// precedence.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Owning page, which supplies the selection handler and the source for page-level
            /// bindings.
            /// </summary>
            internal AssetDashboardPage root;

            internal object LoadDataTemplate()
            {
                var layout = new Xamarin.Forms.StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 35)
                };

                var titleLabel = new WELLATO.XForms.Controls.Label
                {
                    Text = (string)new Lgg { Text = "Title_Sensor" }.ProvideValue(null),
                    Style = (Xamarin.Forms.Style)FindStaticResource("TitleStyle"),
                    AutomationId = "SensorTitleLabel"
                };
                layout.Children.Add(titleLabel);

                var parameterList = new Xamarin.Forms.ListView
                {
                    SeparatorVisibility = SeparatorVisibility.None,
                    RowHeight = (int)FindStaticResource("DataFieldItemHeightInt"),
                    AutomationId = "SensorParamsList"
                };
                parameterList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("DataSource"));
                // Selection is handled by the page rather than by the slide.
                parameterList.ItemSelected += root.OnListItemSelected;

                var itemTemplate = new DataTemplate();
                var itemTemplateLoader = new SensorParameterItemTemplate();
                // Puts the template, list and layout in front as the nearest ancestors, so row
                // lookups find their resources before this slide's. With two parent values the row
                // array has five entries, and the copied ones sit at indexes 3 and 4.
                var itemParentValues = new object[parentValues.Length + 3];
                Array.Copy(parentValues, 0, itemParentValues, 3, parentValues.Length);
                itemParentValues[0] = itemTemplate;
                itemParentValues[1] = parameterList;
                itemParentValues[2] = layout;
                itemTemplateLoader.parentValues = itemParentValues;
                itemTemplateLoader.root = root;
                ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
                parameterList.ItemTemplate = itemTemplate;
                layout.Children.Add(parameterList);

                var firmwareUpdateButton = new ContentControl
                {
                    Margin = new Thickness(0, 0, 10, -30),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 60,
                    HeightRequest = 60,
                    AutomationId = "AssetDashboardFirmwareUpdateButton"
                };
                // Using root as the source makes the path resolve against the page's binding
                // context instead of the slide's, which provides DataSource.
                firmwareUpdateButton.SetBinding(ContentControl.TappedCommandProperty, new Binding("BindingContext.Commands[FirmwareUpdate]", source: root));
                firmwareUpdateButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.SelectedAsset.FirmwareUpdate.UpdateAvailable", source: root));
                // The command receives true as its parameter on each tap.
                firmwareUpdateButton.SetValue(ContentControl.TappedCommandParameterProperty, true);
                firmwareUpdateButton.SetValue(ContentView.ContentProperty, new Xamarin.Forms.Image { Source = "firmware_update.png" });
                layout.Children.Add(firmwareUpdateButton);

                return layout;
            }

            private object FindStaticResource(string key)
            {
                object value;
                // Returns the first match in parentValues order; entries that are not visual
                // elements, such as a DataTemplate, are skipped.
                foreach (var parent in parentValues)
                {
                    var element = parent as VisualElement;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // A missing key yields null rather than throwing.
                return null;
            }

            internal sealed partial class SensorParameterItemTemplate
            {
                internal object[] parentValues;
                internal AssetDashboardPage root;
            }
        }
    }
}
