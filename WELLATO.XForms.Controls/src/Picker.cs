/*
 * Wraps a native Xamarin.Forms picker behind a custom PickerView, stacking both in one Grid cell
 * so the custom view is what the user sees. Off Windows, the native picker is hidden and a
 * transparent button on top opens it by focusing it. On Windows, the native picker sits invisibly
 * (opacity 0) above the view and takes taps itself. ItemsSource fills the native picker with one
 * text per item, and the picker's index maps back to the same position in ItemsSource to set
 * SelectedItem, raise SelectedChanged and run SelectedCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	[ContentProperty("PickerView")]
	public class Picker : Controls.ContentControl
	{
		private Grid _layout;
		private Xamarin.Forms.Picker _picker;
		private Button _button;

		public Picker()
		{
			_layout = new Grid();
			_picker = new Xamarin.Forms.Picker();

			if (Device.OS != TargetPlatform.Windows)
			{
				_picker.IsVisible = false;

				_button = new Button() { WidthRequest = 0, BackgroundColor = Color.Transparent };

				_button.Clicked += OnPickerTapped;
			}
			else
			{
				_picker.Opacity = 0;
			}

			_picker.SelectedIndexChanged += OnPickerSelectedIndexChanged;
		}

		public void Unfocus()
		{
			base.Unfocus();
			if (Device.OS != TargetPlatform.Windows)
			{
			_picker.Unfocus ();
			}
		}

		protected override void DisplayContent()
		{
			_layout.Children.Clear();
			_layout.Children.Add(PickerView);
			_layout.Children.Add(_picker);
			if (Device.OS != TargetPlatform.Windows)
			{
				_layout.Children.Add(_button);
			}

			Content = _layout;
		}

		void OnPickerTapped(object sender, EventArgs e)
		{
			if (Device.OS != TargetPlatform.Windows)
			{
				// Forcefully recreate on Android
				if (Device.OS == TargetPlatform.Android && _picker.IsFocused)
				{
					_picker.Unfocus();
				}

				_picker.Focus();
			}
		}

		void OnPickerSelectedIndexChanged(object sender, EventArgs e)
		{
			if (_picker.SelectedIndex >= 0)
			{
				// Item texts were added in ItemsSource order, so the picker index finds the
				// matching object. Setting SelectedItem also re-runs SetSelectedItem through the
				// property callback, which selects the same index.
				var item = ItemsSource.Cast<object>().ElementAtOrDefault(_picker.SelectedIndex);
				if (item != null)
				{
					SelectedItem = item;

					if (SelectedChanged != null)
					{
						SelectedChanged(this, EventArgs.Empty);
					}

					if (SelectedCommand != null && SelectedCommand.CanExecute(item))
					{
						SelectedCommand.Execute(item);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the picker texts from the new source, using ItemConverter with
		/// ItemConverterParameter when one is set. It then re-applies the current SelectedItem so
		/// the selection survives a source change while the item is still present.
		/// </summary>
		private void SetPickerItems(IEnumerable items)
		{
			_picker.Items.Clear();

			if (items != null)
			{
				foreach (var item in items)
				{
					var itemText = ItemConverter == null ? item.ToString() : ItemConverter.Convert(item, null, ItemConverterParameter, null).ToString();
					_picker.Items.Add(itemText);
				}

				SetSelectedItem(SelectedItem);
			}
		}

		private void SetSelectedItem(object item)
		{
			if (ItemsSource != null)
			{
				// IndexOf compares with Equals and returns -1 for an item not in the source, which
				// clears the picker's selection.
				var index = ItemsSource.Cast<object>().ToList().IndexOf(item);
				_picker.SelectedIndex = index;
			}
		}

		public static readonly BindableProperty ItemsSourceProperty =
		BindableProperty.Create(
			propertyName: "ItemsSource",
			returnType: typeof(IEnumerable),
			declaringType: typeof(Picker),
			defaultValue: default(IEnumerable),
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: (bindable, oldValue, newValue) => ((Picker)bindable).SetPickerItems(newValue as IEnumerable));

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public static readonly BindableProperty SelectedItemProperty =
			BindableProperty.Create(
				propertyName: "SelectedItem",
				returnType: typeof(object),
				declaringType: typeof(Picker),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => ((Picker)bindable).SetSelectedItem(newValue));

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public View PickerView { get; set; }

		public event EventHandler SelectedChanged;

		public static readonly BindableProperty SelectedCommandProperty =
		BindableProperty.Create(propertyName: "SelectedCommand",
			returnType: typeof(ICommand),
			declaringType: typeof(Picker),
			defaultValue: default(ICommand),
			defaultBindingMode: BindingMode.OneWay);

		public ICommand SelectedCommand
		{
			get { return GetValue(SelectedCommandProperty) as ICommand; }
			set { SetValue(SelectedCommandProperty, value); }
		}

		public bool IsFocused
		{
			get { return _picker.IsFocused; }
		}

		public IValueConverter ItemConverter { get; set; }

		public object ItemConverterParameter { get; set; }

		/// <summary>
		/// Declared private so callers using the Picker type cannot replace the Grid built by
		/// DisplayContent.
		/// </summary>
		private new View Content
		{
			get { return base.Content; }
			set { base.Content = value; }
		}
	}
}
