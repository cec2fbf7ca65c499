/*
 * Shows a tappable view that opens a menu popup of ItemList below itself and then shows the chosen
 * item's label in place of the hint. A tap calls OpenDropdown, which builds the popup with
 * OnPlantSelected as its callback. A pick changes the shown text only for entries of type Item,
 * but any pick is passed on to the bound OnItemSelected command. Setting ItemList stores the list
 * in _menuItemList, and setting SelectedIndex selects an entry by the same path, so ItemList has
 * to be set first for SelectedIndex to have an effect.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantDropdown : ContentView
    {
        /// <summary>
        /// Filled by InitList whenever ItemList changes; SetPosition indexes into it.
        /// </summary>
        List<IMenuItemModel> _menuItemList;
        /// <summary>
        /// Holds the popup shown last; each open replaces it.
        /// </summary>
        PopupBase _popup;
        public static readonly BindableProperty ItemListProperty = BindableProperty.Create("ItemList", typeof(List<IMenuItemModel>), typeof(PlantDropdown), null, BindingMode.TwoWay, null,
            (s, o, n) => (s as PlantDropdown).InitList(n as List<IMenuItemModel>));
        public static readonly BindableProperty OnItemSelectedProperty = BindableProperty.Create("OnItemSelected", typeof(System.Windows.Input.ICommand), typeof(PlantDropdown), null, BindingMode.TwoWay);
        /// <summary>
        /// Changing SelectedIndex runs SetPosition, which acts like a tap on that entry, so
        /// OnItemSelected also runs.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex", typeof(int), typeof(PlantDropdown), 0, BindingMode.TwoWay, null, (s, o, n) => (s as PlantDropdown).SetPosition((int)n));

        public PlantDropdown()
        {
            InitializeComponent();
            var dropdownTapped = new TapGestureRecognizer();
            dropdownTapped.Tapped += (sender, e) => OpenDropdown();
            GestureRecognizers.Add(dropdownTapped);
        }

        private async void OpenDropdown()
        {
            if (ItemList?.Count != 0)
            {
                _popup = MenuPopup.Create(ItemList, OnPlantSelected, LayoutOptions.Start);
                await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.BelowAndRightAligned, null, true);
            }
        }

        void OnPlantSelected(IMenuItemModel selectedItem)
        {
            // Other entry types leave the text and hint as they are but still reach
            // OnItemSelected.
            if (selectedItem.Type == MenuItemType.Item)
            {
                plantName.IsVisible = true;
                hint.IsVisible = false;

                plantName.Text = selectedItem?.Label;
            }
            OnItemSelected?.Execute(selectedItem);
        }

        public List<IMenuItemModel> ItemList
        {
            get { return GetValue(ItemListProperty) as List<IMenuItemModel>; }
            set { SetValue(ItemListProperty, value); }
        }

        void InitList(List<IMenuItemModel> menuItemList)
        {
            
            _menuItemList = menuItemList;
        }

        public System.Windows.Input.ICommand OnItemSelected
        {
            get { return GetValue(OnItemSelectedProperty) as System.Windows.Input.ICommand; }
            set { SetValue(OnItemSelectedProperty, value); }
        }

        /// <summary>
        /// if set selected item, default  0
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        void SetPosition(int n)
        {
            // With three items, an index of 3 or -1 is ignored, as is any index while no list is
            // stored.
            if (_menuItemList == null || n < 0 || n >= _menuItemList.Count)
                return;
            this.OnPlantSelected(_menuItemList[n]);
        }
    }
}
