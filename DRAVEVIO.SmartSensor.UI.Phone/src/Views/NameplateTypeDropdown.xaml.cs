/*
 * A dropdown header shows the label of a chosen menu item. Assigning TypeList decides whether the
 * label, the arrow indicator and a tap handler appear. Tapping opens a MenuPopup below the view.
 * Picking an item stores its label in SelectedType and then raises OnItemSelected. The arrow turns
 * up when the popup opens and back down when it disappears.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NameplateTypeDropdown : ContentView
	{
		#region Properties
		public event NameplateTypeSelectionEventHandler OnItemSelected;

		private TapGestureRecognizer tapGestureRecognizer;

		/// <summary>
		/// Only assigning a new list fires this callback. Adding items to the bound list instance
		/// leaves the view unchanged.
		/// </summary>
		public static readonly BindableProperty TypeListProperty = BindableProperty.Create(
			"TypeList", typeof(List<IMenuItemModel>), typeof(NameplateTypeDropdown), propertyChanged: (s, o, n) =>
			{
				(s as NameplateTypeDropdown).InitList(n as List<IMenuItemModel>);
			});
		public List<IMenuItemModel> TypeList
		{
			set
			{
				SetValue(TypeListProperty, value);
			}
			get
			{
				return GetValue(TypeListProperty) as List<IMenuItemModel>;
			}
		}

		public static readonly BindableProperty TypeTitleProperty = BindableProperty.Create("TypeTitle", typeof(string), typeof(NameplateTypeDropdown));
		public string TypeTitle
		{
			set
			{
				SetValue(TypeTitleProperty, value);
			}
			get
			{
				return GetValue(TypeTitleProperty) as string;
			}
		}

		/// <summary>
		/// An outside assignment only changes the shown text and never raises OnItemSelected.
		/// </summary>
		public static readonly BindableProperty SelectedTypeProperty = BindableProperty.Create("SelectedType", typeof(string), typeof(NameplateTypeDropdown), propertyChanged: (s, o, n) =>
		{
			(s as NameplateTypeDropdown).SetSelection(n as string);
		});

		public string SelectedType
		{
			set
			{
				SetValue(SelectedTypeProperty, value);
			}
			get
			{
				return GetValue(SelectedTypeProperty) as string;
			}
		}

		#endregion

		#region Constructor
		public NameplateTypeDropdown()
		{
			InitializeComponent();
		}
		#endregion

		#region Init Methods
		private void InitList(List<IMenuItemModel> list)
		{
			if (tapGestureRecognizer != null)
			{
				GestureRecognizers.Remove(tapGestureRecognizer);
				tapGestureRecognizer = null;
			}

			// With one item, the label shows without an arrow or tap handler, since there is
			// nothing to choose. With two or more items, both the arrow and tapping are enabled.
			// With a null or empty list, both the label and the arrow are hidden.
			if (list != null && list.Count > 0)
			{
				if (list.Count == 1)
				{
					indicator.IsVisible = false;
					groupName.IsVisible = true;
				}
				else
				{
					indicator.IsVisible = true;
					groupName.IsVisible = true;

					tapGestureRecognizer = new TapGestureRecognizer();
					tapGestureRecognizer.Tapped += (sender, e) =>
					{
						indicator.Source = "arrow_up.png";
						OpenDropdown();
					};
					
					// Each time the list changes the previous tap recognizer is removed, so a tap
					// opens a single popup.
					GestureRecognizers.Add(tapGestureRecognizer);
				}
			}
			else
			{
				indicator.IsVisible = false;
				groupName.IsVisible = false;
			}
		}

		private async void OpenDropdown()
		{
			// The popup reads TypeList when it is tapped, so it always lists the current items.
			MenuPopup auswahlPopup = MenuPopup.Create(TypeList, OnMenuItemSelected, LayoutOptions.Start);
			auswahlPopup.Disappearing += (sender, e) =>
			{
				indicator.Source = "arrow_down.png";
			};

			await PopupManager.Current.ShowPopupAsync(auswahlPopup, this, PopupRelativePosition.BelowAndLeftAligned);
		}

		private void UpdateSelection(IMenuItemModel selectedItem)
		{
			// This assignment also runs SetSelection through the property callback. A null item
			// clears the label.
			SelectedType = selectedItem?.Label;
			groupName.Text = selectedItem?.Label;
		}
		#endregion

		#region Event Handlers
		private void OnMenuItemSelected(IMenuItemModel selectedItem)
		{
			UpdateSelection(selectedItem);
			// The event has no arguments, so handlers read SelectedType to learn the choice.
			OnItemSelected?.Invoke();
		}

		#endregion

		private void SetSelection(string selection)
		{
			groupName.Text = selection;
		}
	}
}
