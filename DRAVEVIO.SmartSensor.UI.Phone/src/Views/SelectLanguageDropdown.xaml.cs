/*
 * Language picker that, on a tap anywhere on the view, opens a menu popup of the bound Languages
 * below itself and writes the chosen label to SelectedLanguage and to the visible label. The arrow
 * image points up while the popup is open and back down when it disappears.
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
	public partial class SelectLanguageDropdown : ContentView
    {
        private PopupBase _popup;
        
        public List<IMenuItemModel> Languages 
        {
            get 
            {
                return GetValue(LanguagesProperty) as List<IMenuItemModel>;
            }
            set 
            {
                SetValue(LanguagesProperty, value);
            }
        }

        /// <summary>
        /// Null by default; the dropdown opens only when this list holds at least one item.
        /// </summary>
        public static readonly BindableProperty LanguagesProperty = BindableProperty.Create("Languages", typeof(List<IMenuItemModel>), typeof(MaintenanceEventDropdown), null, BindingMode.TwoWay);

        public string SelectedLanguage
        {
            get
            {
                return GetValue(SelectedLanguageProperty) as string;
            }
            set
            {
                SetValue(SelectedLanguageProperty, value);
            }
        }

        /// <summary>
        /// Two-way, so a choice made in the menu flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedLanguageProperty = BindableProperty.Create("SelectedLanguage", typeof(string), typeof(MaintenanceEventDropdown), string.Empty, BindingMode.TwoWay);
        
        /// <summary>
        /// A top margin of -20 raises the popup 20 units from its default place below the control.
        /// </summary>
        private readonly Thickness _selectLanguagePopupCustomMargin = new Thickness(0, -20, 0, 0);

        public SelectLanguageDropdown()
        {
            InitializeComponent();

            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnTapped)
            });
        }

        public async void OpenDropdown()
        {
            // With a null list the null-conditional comparison is false, so nothing opens for a
            // null or empty list.
            if (Languages?.Count() > 0)
            {
                indicator.Source = "arrow_up.png";
                // Rebuilt on every opening so the menu reflects the current Languages and carries
                // its own Disappearing handler.
                InitPopup();
                await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.BelowAndLeftAligned, _selectLanguagePopupCustomMargin, false);
            }
        }

        void OnTapped()
        {
            OpenDropdown();
        }

        void OnMenuItemSelected(IMenuItemModel selectedItem)
        {
            // A null selection sets both the bound value and the shown text to null.
            SelectedLanguage = selectedItem?.Label;
            selectedLanguage.Text = selectedItem?.Label;
        }

        void InitPopup()
        {
            _popup = MenuPopup.Create(Languages, OnMenuItemSelected, LayoutOptions.Start);
            // Resets the arrow whenever the popup disappears.
            _popup.Disappearing += (object sender, System.EventArgs e) =>
            {
                indicator.Source = "arrow_down.png";
            };
        }
    }
}
