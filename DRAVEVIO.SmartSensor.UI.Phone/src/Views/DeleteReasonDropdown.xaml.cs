/*
 * Code-behind for a tappable dropdown that lets the user pick a delete reason from a bindable list
 * of menu items. A tap builds a fresh menu popup from ReasonList and shows it below the control,
 * left-aligned, through the popup manager. Choosing an item stores it in SelectedReason and copies
 * its label into the deleteReason text. The indicator image shows an up arrow while the popup is
 * open and switches back to a down arrow when the popup disappears.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteReasonDropdown
    {
        public static readonly BindableProperty ReasonListProperty = BindableProperty.Create(nameof(ReasonList),
            typeof(IEnumerable<IMenuItemModel>), typeof(DeleteReasonDropdown));

        public static readonly BindableProperty SelectedReasonProperty = BindableProperty.Create(nameof(SelectedReason),
            typeof(IMenuItemModel), typeof(DeleteReasonDropdown));

        private PopupBase _popup;
        /// <summary>
        /// The negative top margin pulls the popup 20 units up toward the control it is anchored
        /// to.
        /// </summary>
        private readonly Thickness _deleteReasonPopupCustomMargin = new Thickness(0, -20, 0, 0);

        public DeleteReasonDropdown()
        {
            InitializeComponent();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnTapped)
            });
        }

        public async void OpenDropdown()
        {
            // A null or empty list opens nothing and leaves the arrow unchanged.
            if (ReasonList?.Count() > 0)
            {
                indicator.Source = "arrow_up.png";
                // A new popup is built on each opening, so each popup carries its own Disappearing
                // handler.
                InitPopup();
                await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.BelowAndLeftAligned,
                    _deleteReasonPopupCustomMargin, false);
            }
        }

        private void OnTapped()
        {
            OpenDropdown();
        }

        public IEnumerable<IMenuItemModel> ReasonList
        {
            get => GetValue(ReasonListProperty) as IEnumerable<IMenuItemModel>;
            set => SetValue(ReasonListProperty, value);
        }

        public IMenuItemModel SelectedReason
        {
            get => GetValue(SelectedReasonProperty) as IMenuItemModel;
            set => SetValue(SelectedReasonProperty, value);
        }

        private void OnMenuItemSelected(IMenuItemModel selectedItem)
        {
            SelectedReason = selectedItem;
            // If the selection is null, the label text is cleared.
            deleteReason.Text = selectedItem?.Label; 
        }

        private void InitPopup()
        {
            _popup = DRAVEVIO.SmartSensor.UI.Phone.Popups.MenuPopup.Create(ReasonList, OnMenuItemSelected, LayoutOptions.Start);
            _popup.Disappearing += (sender, e)=> { indicator.Source = "arrow_down.png"; };
        }
    }
}
