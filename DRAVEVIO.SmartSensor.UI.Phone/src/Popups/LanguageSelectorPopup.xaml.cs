/*
 * Shows a popup over a list of language menu items and returns one label to the caller. When a
 * non-null list is assigned to Languages, its change handler sets ItemValue to the first item's
 * label. Confirming closes the popup, then passes the current ItemValue to the stored callback.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageSelectorPopup : PopupBase
    {
        /// <summary>
        /// May be null; the confirm handler then only closes the popup.
        /// </summary>
        private readonly PreferedLanguaeClosedEventHandler _closedCallback;

        public LanguageSelectorPopup(List<IMenuItemModel> languageList, PreferedLanguaeClosedEventHandler closedCallback)
        {
            InitializeComponent();
            _closedCallback = closedCallback;
            // This assignment runs the Languages change handler, so ItemValue starts as the first
            // item's label.
            Languages = languageList;
        }

        public void OnLanguagesListChanged(List<IMenuItemModel> languages)
        {
            // An empty list gives no first item, so ItemValue becomes null.
            ItemValue = languages.FirstOrDefault()?.Label;
        }

        public void ConfirmTapped(object sender, EventArgs e)
        {
            Close();
            // The callback receives null if the list was empty.
            _closedCallback?.Invoke(ItemValue);
        }
        public static LanguageSelectorPopup Create(List<IMenuItemModel> languages, PreferedLanguaeClosedEventHandler closedCallback)
        {
            return new LanguageSelectorPopup(languages, closedCallback);
        }

        public string ItemValue
        {
            get { return GetValue(ItemValueProperty) as string; }
            set { SetValue(ItemValueProperty, value); }
        }

        public static readonly BindableProperty ItemValueProperty =
            BindableProperty.Create("ItemValue", typeof(string), typeof(LanguageSelectorPopup), null, BindingMode.OneWay, null, null);

        public List<IMenuItemModel> Languages
        {
            get { return GetValue(LanguagesProperty) as List<IMenuItemModel>; }
            set { SetValue(LanguagesProperty, value); }
        }

        /// <summary>
        /// Null assignments are skipped by the handler, so ItemValue keeps its last label.
        /// </summary>
        public static readonly BindableProperty LanguagesProperty =
            BindableProperty.Create("Languages", typeof(List<IMenuItemModel>), typeof(LanguageSelectorPopup), null, BindingMode.OneWay, propertyChanged: (s, o, n) => { if (n != null) { (s as LanguageSelectorPopup).OnLanguagesListChanged(n as List<IMenuItemModel>); } });
    }
}
