/*
 * Lets the user pick an event subtype and enter a description, then reports the outcome through
 * OnPopupClosed. Create turns subtype responses into localized menu items and builds the popup.
 * Setting ItemList in the constructor triggers UpdateDataType, which preselects the first item. OK
 * and Cancel record a result before closing, and OnDisappearing passes that result with
 * DescriptionMessage and ItemId, so any other dismissal reports Closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AddEventPopup : PopupBase
	{
		private static ILocalization _localization = Xamarin.Forms.DependencyService.Get<ILocalization>();

		public static readonly Xamarin.Forms.BindableProperty ItemValueProperty = Xamarin.Forms.BindableProperty.Create(
			nameof(ItemValue), typeof(string), typeof(AddEventPopup));

		public static readonly Xamarin.Forms.BindableProperty DescriptionMessageProperty = Xamarin.Forms.BindableProperty.Create(
		nameof(DescriptionMessage), typeof(string), typeof(AddEventPopup));

		public static readonly Xamarin.Forms.BindableProperty ItemIdProperty = Xamarin.Forms.BindableProperty.Create(
		nameof(ItemId), typeof(int), typeof(AddEventPopup));

		/// <summary>
		/// The change callback runs only when the stored value differs, so passing a null list
		/// (equal to the default) never calls UpdateDataType.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty ItemListProperty = Xamarin.Forms.BindableProperty.Create(
			nameof(ItemList), typeof(List<IMenuItemModel>), typeof(AddEventPopup), null, propertyChanged: (s, o, n) =>
			{
				(s as AddEventPopup).UpdateDataType();
			});

		private DialogResult _result;

		public AddEventPopup(List<IMenuItemModel> itemList)
		{
			InitializeComponent();

			ItemList = itemList;
			_result = DialogResult.Closed;
		}

		private void OnCancelTapped(object sender, EventArgs e)
		{
			_result = DialogResult.Cancel;

			Close();
		}

		private void OnOkTapped(object sender, EventArgs e)
		{
			_result = DialogResult.Ok;

			// Maps the chosen label back to its id; Find returns the first match, so duplicate
			// labels resolve to the earliest item, and with no match ItemId keeps its preselected
			// value.
			var selected = ItemList?.Find(p => p.Label.Equals(ItemValue));
			if (selected != null)
				ItemId = selected.Id;

			Close();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Fires whenever the popup disappears, reporting whichever result was last recorded.
			OnPopupClosed?.Invoke(_result, DescriptionMessage, ItemId);
		}

		public event AddEventLogClosedEventHandler OnPopupClosed;

		private void UpdateDataType()
		{
			if (ItemList != null && ItemList.Any())
			{
				selectValue.IsVisible = true;
				// For subtypes A (id 3) and B (id 7), ItemValue becomes A's label and ItemId
				// becomes 3.
				ItemValue = ItemList.FirstOrDefault().Label;
				ItemId = ItemList.FirstOrDefault().Id;
			}
			else
			{
				selectValue.IsVisible = false;
			}
		}

		public string ItemValue
		{
			get { return GetValue(ItemValueProperty) as string; }
			set { SetValue(ItemValueProperty, value); }
		}

		public string DescriptionMessage
		{
			get { return GetValue(DescriptionMessageProperty) as string; }
			set { SetValue(DescriptionMessageProperty, value); }
		}

		public int ItemId
		{
			// Reads as 0 until a value is set.
			get { return (int)GetValue(ItemIdProperty); }
			set { SetValue(ItemIdProperty, value); }
		}

		public List<IMenuItemModel> ItemList
		{
			get { return GetValue(ItemListProperty) as List<IMenuItemModel>; }
			set { SetValue(ItemListProperty, value); }
		}

		public static AddEventPopup Create(IEnumerable<EventLogSubTypeResponse> subtypes, AddEventLogClosedEventHandler closedCallback = null)
		{
			var list = new List<IMenuItemModel>();
			foreach (var val in subtypes)
				list.Add(new MenuItemModel(_localization.GetString(val.EventLogSubTypeName), val.EventLogSubTypeID, MenuItemType.Item));

			AddEventPopup popup = new AddEventPopup(list);
			if (closedCallback != null)
			{
				// Subscribing before the popup is shown ensures the handler receives the close
				// notification.
				popup.OnPopupClosed += closedCallback;
			}
			return popup;
		}
	}
}
