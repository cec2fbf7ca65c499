/*
 * Renders one templated view per item of ItemsSource into a stack layout, optionally wrapped into
 * rows or columns, and shows EmptyTemplate content when the source is null or empty. Nothing is
 * drawn until a parent is set, which builds the layout and subscribes to collection changes. After
 * that, ItemsSource changes and collection changes either append views or rebuild everything
 * through DisplayItems. Each item view gets a tap recognizer that raises ItemTapped and runs
 * ItemTapCommand, and every add or clear raises ChildrenUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using System.Collections;
using System.Threading.Tasks;

namespace WELLATO.XForms.Controls
{
	public class ItemsControl : ContentView
	{
		/// <summary>
		/// Lets only one collection-change handler run at a time, since the handler is async and
		/// can yield at its awaits.
		/// </summary>
		private readonly SemaphoreSlim _collectionChangedSemaphore;
		/// <summary>
		/// Item views in display order, kept as a flat list even when they are split across wrap
		/// stacks. Used for tap unsubscription, the wrap count and the Children copy.
		/// </summary>
		private readonly IList<View> _children;

		private Layout<View> _mainLayout;

		#region Public events

		public event EventHandler ItemTapped;

		public event EventHandler ChildrenUpdated;

		#endregion

		#region Ctor

		public ItemsControl()
		{
			_children = new List<View>();
			BackgroundColor = Color.Transparent;
			_collectionChangedSemaphore = new SemaphoreSlim(1);
		}

		#endregion

		#region Xamarin specific events

		protected override void OnParentSet()
		{
			base.OnParentSet();

			// A new layout is built on every parent assignment. Removing the handler before adding
			// it keeps a source already subscribed by OnItemsSourceUpdated from being handled
			// twice.
			if (Parent != null)
			{
				InitLayout();

				if (ItemsSource is INotifyCollectionChanged)
				{
					(ItemsSource as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
					(ItemsSource as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
				}

				DisplayItems();
			}
            else
            {
				if (ItemsSource is INotifyCollectionChanged)
				{
					(ItemsSource as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
				}
			}
		}

		#endregion

		#region Private events

		private void OnItemsSourceUpdated(IEnumerable oldValue, IEnumerable newValue)
		{
			// Before a parent is set there is no layout, so DisplayItems returns early and only
			// the subscriptions change.
			if (oldValue is INotifyCollectionChanged)
			{
				(oldValue as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
			}

			if (newValue is INotifyCollectionChanged)
			{
				(newValue as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
			}

			DisplayItems();
		}

		private async void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			await _collectionChangedSemaphore.WaitAsync();


			// Events can arrive before the first parent is set. With no layout there is nothing to
			// update, but the semaphore must still be released.
			if (_mainLayout == null)
			{
				_collectionChangedSemaphore.Release();
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Appends only when the items are added at the end and the item layout is
					// showing. Inserting at index 0 of a five-item list gives NewStartingIndex 0,
					// not 5, so everything is rebuilt. The first add to an empty source is also
					// rebuilt, because Content is then the empty-template view.
					if (e.NewStartingIndex == _children.Count && Content == _mainLayout)
					{
						AddItemsToLayout(e.NewItems?.Cast<object>().ToArray());
					}
					else
					{
						DisplayItems();
					}
					break;
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					DisplayItems();
					break;
				// Reset empties the layout without rebuilding from ItemsSource. Move
				// actions leave the layout unchanged.
				case NotifyCollectionChangedAction.Reset:
					await Task.Delay(1);
					ClearLayout();
					break;
			}

			_collectionChangedSemaphore.Release();
		}

		private void DisplayItems()
		{
			if (_mainLayout == null)
			{
				return;
			}

			if (HandleItemsSourceEmptyCase())
			{
				return;
			}

			if (ItemTemplate == null)
			{
				return;
			}

			ClearLayout();

			var items = ItemsSource.Cast<object>();
			AddItemsToLayout(items.ToArray());
		}

		private void OnItemTapped(object sender, EventArgs e)
		{

            if (ItemTapped != null)
            {
				ItemTapped(sender, e);
			}

			if (ItemTapCommand != null)
			{
				// CanExecute and Execute both receive the tapped view's BindingContext,
				// which is the item.
				if (ItemTapCommand.CanExecute(sender is BindableObject ? (sender as BindableObject).BindingContext : null))
				{
					if (sender is BindableObject)
					{
						ItemTapCommand.Execute((sender as BindableObject).BindingContext);
					}
					else
					{
						ItemTapCommand.Execute(null);
					}
				}
			}
		}

		#endregion

		#region Private methods

		private void InitLayout()
		{
			// A WrapLimit of zero means no wrapping. Otherwise the outer stack runs across
			// Orientation and holds inner stacks that run along it, each with up to WrapLimit
			// items. WrapSpacing separates the inner stacks and Spacing separates the items within
			// them.
			if (this.WrapLimit == 0)
			{
				_mainLayout = new StackLayout { Orientation = Orientation, Spacing = Spacing };
			}
			else
			{
				_mainLayout = new StackLayout { Orientation = Orientation == StackOrientation.Vertical ? StackOrientation.Horizontal : StackOrientation.Vertical, Spacing = this.WrapSpacing };
			}
					
			Content = _mainLayout;
		}

		private void AddItemsToLayout(object[] items)
		{
			if ((items == null) || (ItemTemplate == null))
			{
				return;
			}
			foreach (var item in items)
			{
				AddItemToLayout(item);
			}
		}

		private void AddItemToLayout(object item)
		{
			var itemView = CreateItemView(item);

			if (itemView != null)
			{
				itemView.BindingContext = item;

				if (this.WrapLimit == 0)
				{
					_mainLayout.Children.Add(itemView);
				}
				else
				{
					// A new inner stack starts whenever the count so far is a multiple of
					// WrapLimit. With WrapLimit 3 and seven items, stacks start at items 0, 3 and
					// 6, and hold 3, 3 and 1 views.
					if (_children.Count() % WrapLimit == 0)
					{
						var wrapStackLayout = new StackLayout { Orientation = this.Orientation, Spacing = Spacing };
						_mainLayout.Children.Add(wrapStackLayout);
						wrapStackLayout.Children.Add(itemView);
					}
					else
					{
						var wrapStackLayout = _mainLayout.Children.Last() as StackLayout;
						wrapStackLayout.Children.Add(itemView);
					}
				}
				_children.Add(itemView);

				// Raised once per added view, so a rebuild of n items raises it n times after the
				// clear has raised it once.
				DispatchChildrenUpdated();
			}
		}

		private View CreateItemView(object item)
		{
			// A DataTemplateSelector chooses a template for each item. A null template, or content
			// that is not a View, makes the item be skipped.
			var dataTemplate = ItemTemplate is DataTemplateSelector ? (ItemTemplate as DataTemplateSelector).SelectTemplate(item, this) : ItemTemplate;

			var view = dataTemplate == null ? null : dataTemplate.CreateContent() as View;

			SubscribeForTapGesture(view);

			return view;
		}

		private bool HandleItemsSourceEmptyCase()
		{
			var list = ItemsSource?.Cast<object>();

			if (list == null || !list.Any())
			{
				ClearLayout();

				// Without an EmptyTemplate, the emptied item layout stays as Content.
				if (EmptyTemplate != null)
				{
					this.Content = EmptyTemplate.CreateContent() as Xamarin.Forms.View;
				}

				return true;
			}

			if (this.Content != _mainLayout)
			{
				this.Content = _mainLayout;
			}

			return false;
		}

		private void ClearLayout()
		{
			_mainLayout.Children.Clear();

			foreach (var child in _children)
			{
				UnsubscribeForTapGesture(child);
			}
			_children.Clear();

			DispatchChildrenUpdated();
		}

		private void SubscribeForTapGesture(View view)
		{
			if (view != null)
			{
				// A tap recognizer already present in the template is reused instead of adding
				// another one.
				var gesture = view.GestureRecognizers.FirstOrDefault(t => t is TapGestureRecognizer) as TapGestureRecognizer;

				if (gesture == null)
				{
					gesture = new TapGestureRecognizer();
					view.GestureRecognizers.Add(gesture);
				}

				gesture.Tapped += OnItemTapped;
			}
		}

		private void UnsubscribeForTapGesture(View view)
		{
			if (view != null)
			{
				var gestures = view.GestureRecognizers.OfType<TapGestureRecognizer>();

				if (gestures != null)
				{
					foreach (var gesture in gestures)
					{
						gesture.Tapped -= OnItemTapped;
					}
				}
			}
		}

		private void DispatchChildrenUpdated()
		{
			OnPropertyChanged("Children");

			if (ChildrenUpdated != null)
			{
				ChildrenUpdated(this, new EventArgs());
			}
		}

		#endregion

		#region Public properties

		public IEnumerable ItemsSource
		{
			get { return GetValue(ItemsSourceProperty) as IEnumerable; }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public StackOrientation Orientation
		{
			get { return (StackOrientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public int WrapLimit { get; set; }
		public DataTemplate ItemTemplate { get; set; }
		public DataTemplate EmptyTemplate { get; set; }
		public double Spacing { get; set; }
		public double WrapSpacing { get; set; }
		public System.Windows.Input.ICommand ItemTapCommand { get; set; }
		/// <summary>
		/// Returns a new list on each call, so callers cannot change the internal list through it.
		/// </summary>
		public IEnumerable<View> Children => _children.ToList();

		#endregion

		#region Bindable properties

		public static readonly BindableProperty ItemsSourceProperty =
				BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ItemsControl), default(IEnumerable), BindingMode.OneWay,
				propertyChanged: (b, o, n) => (b as ItemsControl).OnItemsSourceUpdated(o as IEnumerable, n as IEnumerable));

		public static readonly BindableProperty OrientationProperty =
				BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(ItemsControl), StackOrientation.Vertical);

		#endregion

		private static void OnRedrawRequired(ItemsControl itemsControl)
		{
			if (itemsControl != null)
			{
				itemsControl.DisplayItems();
			}
		}
	}
}
