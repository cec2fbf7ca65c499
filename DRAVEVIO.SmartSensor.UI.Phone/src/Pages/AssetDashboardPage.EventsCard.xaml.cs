/*
 * Builds the asset dashboard's event-log card in code. The card is a grid with three children: a
 * titled list of events, an empty-state block, and a floating add button in its bottom-right
 * corner. The list and the empty block bind to the same DataSource.HasAny flag, one of them
 * through an inverting converter, so whether the data source has items decides which one shows.
 * Rows are built by CreateEventLogCell, selection goes to OnListItemSelected, and the button runs
 * the AddNewEvent command from the page's binding context.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    using DRAVEVIO.SmartSensor.Logic;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
    using DRAVEVIO.SmartSensor.UI.Phone.Markups;
    using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
    using DRAVEVIO.SmartSensor.UI.Phone.Views;
    using WELLATO.XForms.Controls;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ListView = Xamarin.Forms.ListView;

    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        #region Templates
        private object LoadEventLogsTemplate()
        {
            // Looks the key up in the page's own resources first and falls back to the application
            // resources, so a page-level style overrides an application-level one with the same
            // key.
            Func<string, object> findResource = key =>
            {
                object value;
                if (this.Resources != null && this.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                return Application.Current.Resources[key];
            };

            // The bottom padding of 35 leaves room for the add button, whose bottom margin of -30
            // pushes it 30 units past the grid's content edge and into that padding.
            var grid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 35)
            };

            var eventsLayout = new StackLayout
            {
                Spacing = 15
            };

            // The text is resolved once, when the card is built, through ProvideValue rather than
            // through a binding.
            var titleLabel = new WELLATO.XForms.Controls.Label
            {
                Text = (string)new Lgg { Text = "Title_EventLogs" }.ProvideValue(null),
                Style = (Style)findResource("TitleStyle"),
                AutomationId = "EventLogTitleLabel"
            };
            eventsLayout.Children.Add(titleLabel);

            var eventsList = new DynamicListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                AutomationId = "EventsList"
            };
            // These paths resolve against the BindingContext the card inherits, so that context
            // must expose DataSource, and DataSource must expose HasAny.
            eventsList.SetBinding(ListView.ItemsSourceProperty, "DataSource");
            eventsList.SetBinding(VisualElement.IsVisibleProperty, "DataSource.HasAny");
            eventsList.ItemSelected += this.OnListItemSelected;
            // Each row is built by CreateEventLogCell each time the list creates a cell.
            eventsList.ItemTemplate = new DataTemplate(this.CreateEventLogCell);
            eventsLayout.Children.Add(eventsList);

            grid.Children.Add(eventsLayout);

            // No row or column is set on this block or on eventsLayout, so both share the grid's
            // single cell. The opposite visibility bindings mean only one of them is ever visible.
            var emptyLayout = new StackLayout
            {
                Spacing = 20
            };
            // The resource found under InverseBool is cast to IValueConverter, so it must be a
            // converter or this cast throws.
            emptyLayout.SetBinding(
                VisualElement.IsVisibleProperty,
                new Binding("DataSource.HasAny", converter: (IValueConverter)findResource("InverseBool")));

            var emptyImage = new WELLATO.XForms.Controls.Image
            {
                Source = "empty_notification.png",
                WidthRequest = 100,
                Margin = new Thickness(0, 40, 0, 0),
                AutomationId = "NoEventLogImage"
            };
            emptyLayout.Children.Add(emptyImage);

            var emptyTitleLabel = new WELLATO.XForms.Controls.Label
            {
                Text = (string)new Lgg { Text = "Card_NoReport" }.ProvideValue(null),
                Style = (Style)findResource("SecondaryTitleStyle"),
                AutomationId = "NoEventLogTitleLabel"
            };
            emptyLayout.Children.Add(emptyTitleLabel);

            var emptyDescriptionLabel = new WELLATO.XForms.Controls.Label
            {
                Text = (string)new Lgg { Text = "Card_NoReportBodyEvents" }.ProvideValue(null),
                Style = (Style)findResource("LihgtSecondaryTitleStyle"),
                AutomationId = "NoEventLogDescriptionLabel"
            };
            emptyLayout.Children.Add(emptyDescriptionLabel);

            grid.Children.Add(emptyLayout);

            var addEventButton = new ContentControl
            {
                Margin = new Thickness(0, 0, 10, -30),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 60,
                HeightRequest = 60,
                AutomationId = "AssetDashboardAddEventButton",
                Content = new Xamarin.Forms.Image
                {
                    Source = "add_new_asset.png"
                }
            };
            // The binding's source is the page itself, not the card's inherited context. The path
            // therefore reaches the page's BindingContext and looks up AddNewEvent in its Commands
            // indexer.
            addEventButton.SetBinding(
                ContentControl.TappedCommandProperty,
                new Binding("BindingContext.Commands[AddNewEvent]", source: this));

            // Added last so that it draws above both the list and the empty block in the shared
            // cell.
            grid.Children.Add(addEventButton);

            return grid;
        }
        #endregion
    } 
}
