/*
 * A horizontally scrolling carousel that turns each element of ItemsSource into a View and shows
 * them side by side in a zero-spacing horizontal StackLayout, each stretched to the carousel's
 * width. Each View comes from ItemTemplate or from ItemTemplateList by position, and gets its
 * source element as BindingContext. SelectedItem and SelectedIndex update each other through
 * property-changed callbacks. Before ItemsSource is replaced, the old selected item's position is
 * saved in _selectedIndex and applied again once the children are rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class CarouselControl : ScrollView
	{
		/// <summary>
		/// The changing callback runs while the old list is still stored, so ItemsSourceChanging
		/// reads the previous source; the changed callback then rebuilds the children.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource",
			typeof(IList), typeof(CarouselControl), null, BindingMode.OneWay,
			propertyChanged: (bindableObject, oldValue, newValue) => ((CarouselControl)bindableObject).ItemsSourceChanged(),
			propertyChanging: (bindableObject, oldValue, newValue) => ((CarouselControl)bindableObject).ItemsSourceChanging());

		/// <summary>
		/// Setting either selection property sets the other; the loop ends because SetValue raises
		/// no change when the value is already equal.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem",
			typeof(object), typeof(CarouselControl), null, BindingMode.TwoWay,
			propertyChanged: (bindable, oldValue, newValue) => ((CarouselControl)bindable).UpdateSelectedIndex());

		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex",
			typeof(int), typeof(CarouselControl), 0, BindingMode.TwoWay,
			propertyChanged: (bindable, oldValue, newValue) => ((CarouselControl)bindable).UpdateSelectedItem());

		/// <summary>
		/// Forwarded by UpdatePadding to the ScrollView's own Padding and also used to derive the
		/// item spacing.
		/// </summary>
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(propertyName: "Padding", returnType: typeof(Thickness), declaringType: typeof(CarouselControl), defaultValue: new Thickness(0),
			propertyChanged: (bindable, oldValue, newValue) => ((CarouselControl)bindable).UpdatePadding());

		/// <summary>
		/// Re-entrancy guard for LayoutChildren.
		/// </summary>
		private bool _layingOutChildren;
		private readonly StackLayout _stack;
		private int _selectedIndex;

		public CarouselControl()
		{
			BackgroundColor = Color.Transparent;
			ItemTemplateList = new List<DataTemplate>();
			Orientation = ScrollOrientation.Horizontal;
			_stack = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal };
			Content = _stack;
		}

		/// <summary>
		/// Setting WidthRequest can invalidate layout and call this method again; the flag makes
		/// any nested call stop after the base layout, so only the outer call resizes children to
		/// the viewport width.
		/// </summary>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);

			if (_layingOutChildren)
				return;

			_layingOutChildren = true;

			foreach (var child in Children)
				child.WidthRequest = width;

			_layingOutChildren = false;
		}

		public DataTemplate ItemTemplate { get; set; }

		public IEnumerable<DataTemplate> ItemTemplateList { get; set; }

		public IList ItemsSource
		{
			get { return (IList)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public IList<View> Children
		{
			get { return _stack.Children; }
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		private void UpdateSelectedItem()
		{
			SelectedItem = SelectedIndex > -1 ? Children[SelectedIndex].BindingContext : null;
		}

		private void ItemsSourceChanging()
		{
			if (ItemsSource == null)
				return;

			// IndexOf gives -1 when the old selection is not in the old list, and
			// ItemsSourceChanged then leaves SelectedIndex unchanged.
			_selectedIndex = ItemsSource.IndexOf(SelectedItem);
		}

		private void ItemsSourceChanged()
		{
			_stack.Children.Clear();

			if (ItemsSource == null)
				return;

			var i = 0;
			foreach (var item in ItemsSource)
			{
				// A non-empty ItemTemplateList assigns templates by position: item 0 gets the
				// first template, item 3 the fourth. Items beyond the list's length get null and
				// are skipped, so surplus items produce no child.
				var itemTemplate = ItemTemplateList.Any() ? ItemTemplateList.ElementAtOrDefault(i++) : ItemTemplate;
				if (itemTemplate == null)
					continue;

				// The cast throws if the template's root is not a View.
				var content = (View)itemTemplate.CreateContent();
				if (content == null)
					continue;

				content.BindingContext = item;
				_stack.Children.Add(content);
			}

			if (_selectedIndex >= 0)
				SelectedIndex = _selectedIndex;
		}

		private void UpdateSelectedIndex()
		{
			if (SelectedItem == BindingContext)
				return;
			
			// Maps each child to its BindingContext and looks up SelectedItem with Equals, giving
			// -1 when no child holds it.
			SelectedIndex = Children.Select(c => c.BindingContext).ToList().IndexOf(SelectedItem);
		}

		private void UpdatePadding()
		{
			base.Padding = Padding;
			// For example, Padding.Right of 20 puts 40 between neighbouring items.
			_stack.Spacing = Padding.Right * 2;
		}
	}
}
