/*
 * Keeps a ListView's HeightRequest tied to its row height times its item count. The height is
 * recalculated when ItemsSource is replaced, when an observable source's contents change, or when
 * RowHeight is set. The collection handler is removed from the old source in OnPropertyChanging
 * and attached to the new one in OnPropertyChanged, so only the current source drives resizing.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    // workaround to make List dynamically changing size
    // calculates HeightRequest property from RowHeight and items count
    public class DynamicListView : ListView
    {
        /// <summary>
        /// Raised only through ForceUpdateSize; this class does not handle it itself.
        /// </summary>
        public event EventHandler UpdateSizeForced;

        internal void ForceUpdateSize()
        {
            UpdateSizeForced?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                if (ItemsSource is INotifyCollectionChanged)
                {
                    (ItemsSource as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
                }
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                // Resizes at once for the new source, even if that source cannot report changes.
                OnCollectionChanged();
                if (ItemsSource is INotifyCollectionChanged)
                {
                    (ItemsSource as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
                }
            }
            else if (propertyName == RowHeightProperty.PropertyName)
            {
                // Sizing is taken over only while HeightRequest still has its default value, so a
                // height the caller set explicitly is kept.
                if (RowHeight > 0 && HeightRequest == (double)VisualElement.HeightRequestProperty.DefaultValue)
                {
                    HeightRequest = 0d;
                    OnCollectionChanged();
                }
            }
        }

        private void OnCollectionChanged(object sender = null, NotifyCollectionChangedEventArgs e = null)
        {
            if (RowHeight > 0 && ItemsSource != null)
            {
                // The 1 is added to the product: RowHeight 44 with 3 items gives 133.
                HeightRequest = RowHeight * ItemsSource.Cast<object>().Count() + 1;
            }
        }
    }
}
