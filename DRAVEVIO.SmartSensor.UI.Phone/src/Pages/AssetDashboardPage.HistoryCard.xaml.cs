/*
 * Builds the asset dashboard's closed-events history card in code: a padded grid stacking an
 * events layout (title plus list) and an empty-state layout (title, image, two labels). Both
 * layouts bind IsVisible to DataSource.HasAny, the empty one through the InverseBool converter, so
 * they swap as events appear. Label text comes from Lgg keys, and styles are looked up first in
 * the owning page's resources, then the application's. List selections go to the page's
 * OnListItemSelected handler.
 */
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Label = WELLATO.XForms.Controls.Label;
using Image = WELLATO.XForms.Controls.Image;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {

    public partial class AssetDashboardPage : PageBase,  IAssetDashboardPage {

        private sealed partial class HistoryTemplate {
            internal object[] parentValues;
            /// <summary>
            /// Must be set before LoadDataTemplate runs, since the selection hookup and every
            /// resource lookup dereference it.
            /// </summary>
            internal AssetDashboardPage root;

            internal object LoadDataTemplate() {
                var grid = new Grid { Padding = new Thickness(0, 0, 0, 35) };

                var eventsLayout = new StackLayout { Spacing = 15 };
                eventsLayout.SetBinding(VisualElement.IsVisibleProperty, "DataSource.HasAny");
                eventsLayout.Children.Add(CreateLabel("ClosedEventsTitleLabel", "Title_ClosedEvents", "TitleStyle"));

                var eventsList = new DynamicListView {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HasUnevenRows = true,
                    SeparatorVisibility = SeparatorVisibility.None,
                    AutomationId = "ClosedEventsList"
                };
                eventsList.SetBinding(ListView.ItemsSourceProperty, "DataSource");
                eventsList.ItemSelected += root.OnListItemSelected;
                eventsList.SetBinding(VisualElement.IsVisibleProperty, "DataSource.HasAny");

                eventsList.ItemTemplate = CreateClosedEventTemplate();

                eventsLayout.Children.Add(eventsList);
                grid.Children.Add(eventsLayout);

                var emptyLayout = new StackLayout { Spacing = 20 };
                // The converter is fetched through FindResource like the styles, so a page-level
                // InverseBool overrides the application one.
                emptyLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("DataSource.HasAny", converter: (IValueConverter)FindResource("InverseBool")));
                // A second title label is created rather than reused because a view can belong to
                // only one parent layout.
                emptyLayout.Children.Add(CreateLabel("ClosedEventsTitleLabel", "Title_ClosedEvents", "TitleStyle"));
                emptyLayout.Children.Add(new Image {
                    Source = "empty_history.png",
                    WidthRequest = 50,
                    Margin = new Thickness(0, 40, 0, 0),
                    AutomationId = "NoClosedEventsImage"
                });
                emptyLayout.Children.Add(CreateLabel("NoClosedEventsTitleLabel", "Card_NoReport", "SecondaryTitleStyle"));
                emptyLayout.Children.Add(CreateLabel("NoClosedEventsDescriptionLabel", "Card_NoReportBodyClosedEvents", "LihgtSecondaryTitleStyle"));
                grid.Children.Add(emptyLayout);

                return grid;
            }

            private Label CreateLabel(string automationId, string textKey, string styleKey) {
                var label = new Label {
                    Text = (string)new Lgg { Text = textKey }.ProvideValue(null),
                    Style = (Style)FindResource(styleKey)
                };
                label.AutomationId = automationId;
                return label;
            }

            private object FindResource(string key) {
                object value;
                // Resources may be null on the page, so it is checked before the lookup.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // A key absent from both dictionaries makes this indexer throw rather than return
                // null.
                return Application.Current.Resources[key];
            }
        }
    }
}
