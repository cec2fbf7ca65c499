/*
 * Shows a tappable drop-down that lists the ItemsSource entries in a popup below the view and
 * displays the chosen label. A tap turns the indicator arrow up and opens the popup, and the
 * popup's Disappearing event turns it back down. A pick from the popup and a change to
 * SelectedIndex both go through OnIndustrySelected, which updates the label and passes the item on
 * to ItemSelectedCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IndustryDropdown : ContentView
	{
		PopupBase _popup;

		public IndustryDropdown()
		{
			InitializeComponent();
			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += (sender, e) =>
			{
				indicator.Source = "arrow_up.png";
				OpenDropdown();
			};

			GestureRecognizers.Add(tapGesture);
		}

		async void OpenDropdown()
		{
			// Each open builds a new popup and overwrites _popup, passing OnIndustrySelected as
			// the callback for a pick.
			_popup = MenuPopup.Create(ItemsSource, OnIndustrySelected, LayoutOptions.Start);
			_popup.Disappearing += (sender, e) => indicator.Source = "arrow_down.png";

			await PopupManager.Current.ShowPopupAsync(_popup, this, PopupRelativePosition.BelowAndLeftAligned, null, true);
		}

		async void OnIndustrySelected(IMenuItemModel selectedItem)
		{
			// Only entries of type Item replace the hint with their label; other types leave the
			// text unchanged but still reach the command below.
			if (selectedItem.Type == MenuItemType.Item)
			{
				plantName.IsVisible = true;
				hint.IsVisible = false;
				plantName.Text = selectedItem?.Label;
			}
			
			ItemSelectedCommand?.Execute(selectedItem);

		}

		void SetPosition(int n)
		{
			// ElementAtOrDefault gives null for an out-of-range index or a null ItemsSource, so
			// index 5 with three items selects nothing.
			var position = ItemsSource?.ElementAtOrDefault(n);
			if (position == null) return;
			OnIndustrySelected(position);
		}

		public static readonly BindableProperty ItemsSourceProperty =
			 BindableProperty.Create<IndustryDropdown, IEnumerable<IMenuItemModel>>(
				 p => p.ItemsSource, null, BindingMode.OneWay);

		public static readonly BindableProperty ItemSelectedCommandProperty =
			 BindableProperty.Create<IndustryDropdown, ICommand>(
				 p => p.ItemSelectedCommand, null, BindingMode.OneWay);

		/// <summary>
		/// Setting the index fires ItemSelectedCommand just as a tap would, because this change
		/// handler calls SetPosition.
		/// </summary>
		public static readonly BindableProperty SelectedIndexProperty =
			BindableProperty.Create<IndustryDropdown, int>(p => p.SelectedIndex, 0, BindingMode.OneWay,
				propertyChanged: (s, o, n) => (s as IndustryDropdown).SetPosition((int)n));

		public IEnumerable<IMenuItemModel> ItemsSource
		{
			set { SetValue(ItemsSourceProperty, value); }
			get { return GetValue(ItemsSourceProperty) as IEnumerable<IMenuItemModel>; }
		}

		public ICommand ItemSelectedCommand
		{
			set { SetValue(ItemSelectedCommandProperty, value); }
			get { return GetValue(ItemSelectedCommandProperty) as ICommand; }
		}

		public int SelectedIndex
		{
			set { SetValue(SelectedIndexProperty, value); }
			get { return (int)GetValue(SelectedIndexProperty); }
		}
	}
}
