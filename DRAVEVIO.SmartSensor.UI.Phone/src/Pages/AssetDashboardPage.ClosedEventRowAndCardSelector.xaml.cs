/*
 * Supplies two list templates for the asset dashboard. CreateClosedEventTemplate builds rows for
 * closed events: each row is a read-only EventView bound to its own item and wrapped in a
 * ViewCell. DasboardCardSelector picks a card template from the card's DashboardCardType, using
 * six template properties that must be assigned before cards are shown.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
    using Xamarin.Forms;
    using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
    
    
	public partial class AssetDashboardPage : global::DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IAssetDashboardPage, global::DRAVEVIO.SmartSensor.Logic.Contracts.Views.IPage {
        /// <summary>
        /// Static, so the template holds no reference to a page instance; the factory lambda runs
        /// once for every row the list creates.
        /// </summary>
        private static DataTemplate CreateClosedEventTemplate()
        {
            return new DataTemplate(() =>
            {
                var eventView = new Views.EventView();
                // Closed events are shown read-only, so editing is switched off before the log is
                // bound.
                eventView.SetValue(Views.EventView.IsEditableProperty, false);
                // The path "." binds the row's whole item, not one of its properties, as the event
                // log.
                eventView.SetBinding(Views.EventView.EventLogProperty, new Binding("."));
                // Every closed-event row gets the same AutomationId, so UI tests can find them as
                // a group but cannot tell one row from another by it.
                eventView.AutomationId = "ClosedEvent";
                return new ViewCell { View = eventView };
            });
        }
    }
    
    public class DasboardCardSelector : global::Xamarin.Forms.DataTemplateSelector
    {
        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, Xamarin.Forms.BindableObject container)
        {
            // Tests the type in a fixed order. A null item or one that is not a DashboardCard
            // gives a null Type, which matches no case, so the result is null. A Sensor card
            // returns SensorTemplate, which is itself null if never assigned.
            return (item as DashboardCard)?.Type == DashboardCardType.Event ? EventTemplate
                : (item as DashboardCard)?.Type == DashboardCardType.HealthParameter ? HealthParametersTemplate
                : (item as DashboardCard)?.Type == DashboardCardType.OperationalParameter ? OperationalParametersTemplate
                : (item as DashboardCard)?.Type == DashboardCardType.Asset ? AssetTemplate
                : (item as DashboardCard)?.Type == DashboardCardType.Sensor ? SensorTemplate
                : (item as DashboardCard)?.Type == DashboardCardType.History ? HistoryTemplate
                : (DataTemplate)null;
        }

        /// <summary>
        /// Each template property stays null until set; a card whose type maps to an unset property
        /// gets no template.
        /// </summary>
        public Xamarin.Forms.DataTemplate EventTemplate { get; set; }

        public Xamarin.Forms.DataTemplate HealthParametersTemplate { get; set; }

        public Xamarin.Forms.DataTemplate OperationalParametersTemplate { get; set; }

        public Xamarin.Forms.DataTemplate AssetTemplate { get; set; }

        public Xamarin.Forms.DataTemplate SensorTemplate { get; set; }

        public Xamarin.Forms.DataTemplate HistoryTemplate { get; set; }
    }
}
