/*
 * Renders ItemsSource as rows of templated views: a vertical StackLayout holding one-row Grids,
 * each with ColumnCount equal star-width columns. The layout is created when the control gets a
 * parent. Every replacement of ItemsSource, and every change to an observable source's contents,
 * clears and rebuilds all item views. Collection-change rebuilds are serialized through a one-slot
 * semaphore, and the handler is removed when the parent is cleared. ItemTemplate, ColumnCount and
 * the spacings are plain properties, so changing them redraws nothing until the next rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    public class GridItemsControl : ContentView
    {
        /// <summary>
        /// Holds the placed item views in order; its count decides the column of the next item.
        /// </summary>
        private readonly IList<View> _children = new List<View>();
        private readonly SemaphoreSlim _collectionChangedSemaphore = new SemaphoreSlim(1);
        private StackLayout _mainLayout;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(GridItemsControl),
            propertyChanged: (b, o, n) => (b as GridItemsControl)?.OnItemsSourceUpdated(o as IEnumerable, n as IEnumerable));

        public IEnumerable ItemsSource
        {
            get => GetValue(ItemsSourceProperty) as IEnumerable;
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Must be at least 1, because it is the modulus and loop bound when items are placed; zero
        /// makes the modulus throw.
        /// </summary>
        public int ColumnCount { get; set; } = 1;

        public double RowSpacing { get; set; }

        public double ColumnSpacing { get; set; }

        /// <summary>
        /// Hides the base Content property; the real layout is set through base.Content in
        /// InitLayout.
        /// </summary>
        public new View Content { get; }

        public GridItemsControl()
        {
            BackgroundColor = Color.Transparent;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The layout is rebuilt each time a parent is attached and the current items are redrawn
            // into it.
            if (Parent != null)
            {
                InitLayout();
                if (ItemsSource is INotifyCollectionChanged attachedCollection)
                {
                    // Removing before adding keeps a control that is re-parented from subscribing
                    // twice.
                    attachedCollection.CollectionChanged -= OnCollectionChanged;
                    attachedCollection.CollectionChanged += OnCollectionChanged;
                }
                DisplayItems();
            }
            else if (ItemsSource is INotifyCollectionChanged observableCollection)
            {
                observableCollection.CollectionChanged -= OnCollectionChanged;
            }
        }

        private void InitLayout()
        {
            // RowSpacing is read only here, so a later change takes effect only when a new parent
            // rebuilds the layout.
            _mainLayout = new StackLayout
            {
                Spacing = RowSpacing
            };
            base.Content = _mainLayout;
        }

        private void OnItemsSourceUpdated(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldObservableCollection)
            {
                oldObservableCollection.CollectionChanged -= OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newObservableCollection)
            {
                newObservableCollection.CollectionChanged += OnCollectionChanged;
            }

            // Before a parent is set, _mainLayout is null and this call does nothing; the items
            // are drawn later in OnParentSet.
            DisplayItems();
        }

        private async void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Allows one rebuild at a time; further change notifications wait on the semaphore.
            await _collectionChangedSemaphore.WaitAsync();
            DisplayItems();
            _collectionChangedSemaphore.Release();
        }

       

        private void DisplayItems()
        {
            if (_mainLayout == null) return;
            if (ItemTemplate == null) return;

            ClearLayout();
            // A null source clears the layout and adds nothing.
            var items = ItemsSource?.Cast<object>();
            AddItemsToLayout(items?.ToArray());
        }

        private void ClearLayout()
        {
            _mainLayout.Children.Clear();
            _children.Clear();
        }

        private void AddItemsToLayout(object[] items)
        {
            if (items == null || ItemTemplate == null) return;

            foreach (var item in items)
            {
                AddItemToLayout(item);
            }
        }

        private void AddItemToLayout(object item)
        {
            var view = CreateItemView(item);
            // Items whose template yields no View are skipped and not counted, so they take no
            // column.
            if (view == null) return;

            view.BindingContext = item;

            Grid grid;

            // With ColumnCount 3, items 0–2 fill columns 0–2 of the first grid, and item 3 gives
            // index 0, which starts a new grid row.
            var columnIndex = _children.Count % ColumnCount;
            if (columnIndex == 0)
            {
                grid = CreateGrid();
                _mainLayout.Children.Add(grid);
            }
            else
            {
                // A nonzero index means the current row was started earlier, so the last grid in
                // the stack is the one being filled.
                grid = _mainLayout.Children.Last() as Grid;
            }

            grid.Children.Add(view, columnIndex, 0);
            _children.Add(view);
        }

        private View CreateItemView(object item)
        {
            DataTemplate template;
            if (ItemTemplate is DataTemplateSelector templateSelector)
            {
                // A selector picks a template for each item, so items in one source can render
                // differently.
                template = templateSelector.SelectTemplate(item, this);
            }
            else
            {
                template = ItemTemplate;
            }

            return template?.CreateContent() as View;
        }

        private Grid CreateGrid()
        {
            var grid = new Grid
            {
                ColumnSpacing = ColumnSpacing
            };

            // Every column gets an equal star width, so ColumnCount 2 splits the row in half even
            // when the row holds a single item.
            for (var i = 0; i < ColumnCount; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Star
                });
            }

            return grid;
        }
    }
}
