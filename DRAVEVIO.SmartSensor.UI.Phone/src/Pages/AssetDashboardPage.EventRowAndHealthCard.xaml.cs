/*
 * Builds two pieces of the asset dashboard in code: a list cell that shows one event log entry,
 * and a section that lists health parameters under a localized title. The event cell takes its
 * data from its row item but gets its commands from the page's binding context. The health section
 * binds its list to DataSource and builds each row with CreateDataField. FindResource supplies
 * styles from page or application resources.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Markups;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfChart.XForms;


namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        private object CreateEventLogCell()
        {
            var eventView = new EventView();
            eventView.SetValue(EventView.IsEditableProperty, true);
            // Binding "." hands the whole row item to EventLog, while the command bindings below
            // use the page as source, so they look up named entries such as "PostComment" in the
            // page's BindingContext.Commands, not in the row item.
            eventView.SetBinding(EventView.EventLogProperty, new Binding("."));
            eventView.SetBinding(EventView.PostCommentCommandProperty,
                new Binding("BindingContext.Commands[PostComment]", source: this));
            eventView.SetBinding(EventView.DismissEventLogProperty,
                new Binding("BindingContext.Commands[DismissEventLog]", source: this));
            eventView.SetBinding(EventView.RequestSupportProperty,
                new Binding("BindingContext.Commands[RequestSupport]", source: this));
            eventView.AutomationId = "EventView";

            var cell = new ViewCell();
            cell.View = eventView;
            return cell;
        }

        private object CreateHealthParametersView()
        {
            var layout = new StackLayout();
            layout.Padding = new Thickness(0d, 0d, 0d, 35d);

            var titleLabel = new WELLATO.XForms.Controls.Label();
            // The Lgg markup extension is called directly with a null service provider to get the
            // localized title text.
            titleLabel.Text = (string)new Lgg { Text = "Title_HealthParameters" }.ProvideValue(null);
            // If neither dictionary has "TitleStyle", FindResource returns null and the label gets
            // no style.
            titleLabel.Style = (Style)FindResource("TitleStyle");
            titleLabel.AutomationId = "HealthParamsTitleLabel";
            layout.Children.Add(titleLabel);

            var itemsControl = new WELLATO.XForms.Controls.ItemsControl();
            itemsControl.SetBinding(WELLATO.XForms.Controls.ItemsControl.ItemsSourceProperty, new Binding("DataSource"));
            itemsControl.AutomationId = "HealthParamsList";
            itemsControl.ItemTemplate = new DataTemplate(CreateDataField);

            var scrollView = new ScrollView();
            scrollView.Content = itemsControl;
            layout.Children.Add(scrollView);

            return layout;
        }

        private object FindResource(string key)
        {
            object value;
            // Page resources are checked first, so a page key hides an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
