/*
 * Extends the Xamarin.Forms list so that a two-level tree of items can be shown as a flat list.
 * Assigning HierarchicalItemsSource flattens each top-level item, followed by its children, into a
 * private observable collection, and that collection becomes ItemsSource. Tapping a ParentListItem
 * that has children then inserts those children right after it, or removes them, and flips its
 * IsExpanded flag. The collection being edited is always the one on screen. ScrollOffset raises
 * Scrolled on vertical changes, and IsRefreshing and Header are re-exposed through
 * ICoordinatableView.
 */
using WELLATO.XForms.Controls.Contracts;
using WELLATO.XForms.Controls.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
	public class ListView : Xamarin.Forms.ListView, ICoordinatableView
	{
		/// <summary>
		/// Every new value, including null, is flattened by OnItemsSourceChanged and replaces
		/// ItemsSource.
		/// </summary>
		public static readonly BindableProperty HierarchicalItemsSourceProperty = BindableProperty.Create("HierarchicalItemsSource", typeof(IEnumerable<ListItem>), typeof(ListView), null, propertyChanged: (b, o, n) =>
		{
			(b as ListView).OnItemsSourceChanged(n as IEnumerable<ListItem>);
		});

		public static readonly BindableProperty ParentItemTemplateProperty = BindableProperty.Create("ParentItemTemplate", typeof(DataTemplate), typeof(ListView), null);

		public static readonly BindableProperty ChildItemTemplateProperty = BindableProperty.Create("ChildItemTemplate", typeof(DataTemplate), typeof(ListView), null);



		public event EventHandler<ScrolledEventArgs> Scrolled;



		/// <summary>
		/// Holds the flat rows behind ItemsSource. Expand and collapse edit it in place, so it must
		/// stay the same instance that ItemsSource holds.
		/// </summary>
		private ObservableCollection<object> _items;
		private Point _scrollOffset;



		public ListView()
		{
			ItemTapped += OnItemTapped;
			_items = new ObservableCollection<object>();
		}



		/// <summary>
		/// Only raises a change notification under the name ScrollTop, which no property here
		/// carries; any scrolling is left to whatever listens for that name.
		/// </summary>
		public void ScrollToTop()
		{
			OnPropertyChanged("ScrollTop");
		}

		/// <summary>
		/// Does nothing while the view is disabled. Children go in order directly below the parent:
		/// a parent at index 3 with two children puts them at 4 and 5. Collapsing removes the first
		/// occurrence of each child.
		/// </summary>
		private void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (IsEnabled)
			{
				var item = e.Item as ParentListItem;

				if (item != null && item.HasChild)
				{
					var wasExpanded = item.IsExpanded;

					if (!wasExpanded)
					{
						var insertIndex = _items.IndexOf(item) + 1;

						foreach (var child in item.Children)
						{
							_items.Insert(insertIndex++, child);
						}
					}
					else
					{
						foreach (var child in item.Children)
						{
							_items.Remove(child);
						}
					}

					item.IsExpanded = !wasExpanded;
				}
			}
		}

		private void OnItemsSourceChanged(IEnumerable source)
		{
			_items = ConvertItemsSource(source);
			ItemsSource = _items;
		}

		/// <summary>
		/// Root items keep their source order, and each ParentListItem is followed directly by its
		/// children. A null source gives an empty collection. Only the children of top-level
		/// parents are added; deeper levels are not walked.
		/// </summary>
		private ObservableCollection<object> ConvertItemsSource(IEnumerable source)
		{
			var displayItems = new List<object>();

			if (source != null) // Root of tree
			{
				foreach (var item in source)
				{
					displayItems.Add(item);

					if (item is ParentListItem) // First level of hierarchy
					{
						var children = (item as ParentListItem).Children;

						if (children != null)
						{
							displayItems.AddRange(children);
						}
					}
				}
			}

			return new ObservableCollection<object>(displayItems);
		}



		public IEnumerable<ListItem> HierarchicalItemsSource
		{
			get { return GetValue(HierarchicalItemsSourceProperty) as IEnumerable<ListItem>; }
			set { SetValue(HierarchicalItemsSourceProperty, value); }
		}

		public DataTemplate ParentItemTemplate
		{
			get { return GetValue(ParentItemTemplateProperty) as DataTemplate; }
			set { SetValue(ParentItemTemplateProperty, value); }
		}

		public DataTemplate ChildItemTemplate
		{
			get { return GetValue(ChildItemTemplateProperty) as DataTemplate; }
			set { SetValue(ChildItemTemplateProperty, value); }
		}

		public Point ScrollOffset
		{
			get
			{
				return _scrollOffset;
			}
			set
			{
				// Only a change in Y stores the value and raises Scrolled. A change in X alone is
				// dropped, and the old offset stays.
				if (_scrollOffset.Y != value.Y)
				{
					_scrollOffset = value;

					if (Scrolled != null)
					{
						Scrolled(this, new ScrolledEventArgs(value.X, value.Y));
					}
				}
			}
		}



		#region ICoordinatableView implementation

		/// <summary>
		/// These explicit implementations forward to the inherited ListView properties of the same
		/// names.
		/// </summary>
		bool ICoordinatableView.IsRefreshing
		{
			get
			{
				return IsRefreshing;
			}
			set
			{
				IsRefreshing = value;
			}
		}

		object ICoordinatableView.Header
		{
			get
			{
				return Header;
			}
			set
			{
				Header = value;
			}
		}

		#endregion
	}
}
