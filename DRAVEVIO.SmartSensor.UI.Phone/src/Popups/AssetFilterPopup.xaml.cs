/*
 * Shows a list of IPopupMenuItem entries bound through ItemsSource; picking one raises
 * ItemSelected with that item and then closes the popup. Create builds an instance, attaching an
 * optional binding and an optional handler.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssetFilterPopup : PopupBase
    {
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Clearing the selection fires this handler again with null, which the check above
                // ignores, and lets the same row be picked next time.
                listView.SelectedItem = null;
                // The as cast passes null for an item that isn't an IPopupMenuItem.
                ItemSelected?.Invoke(e.SelectedItem as IPopupMenuItem);
                Close();
            }
        }
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable<IPopupMenuItem>), typeof(AssetFilterPopup), default(IEnumerable<IPopupMenuItem>), BindingMode.OneWay);

        public IEnumerable<IPopupMenuItem> ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IEnumerable<IPopupMenuItem>; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public event SelectionEventHandler ItemSelected;

        /// <summary>
        /// Either argument may be null; that step is then skipped.
        /// </summary>
        public static AssetFilterPopup Create(Binding itemsSourceBinding, SelectionEventHandler selectionCallback)
        {
            var popup = new AssetFilterPopup();
            if (null != itemsSourceBinding)
            {
                popup.SetBinding(ItemsSourceProperty, itemsSourceBinding);
            }
            if (null != selectionCallback)
            {
                popup.ItemSelected += selectionCallback;
            }

            return popup;
        }

        public AssetFilterPopup()
        {
            InitializeComponent();
        }
    }
}
