/*
 * Extends the framework observable collection with UpdateWith, which makes the contents match a
 * new sequence, and with change notices for HasAny and Count. Every collection change goes through
 * OnCollectionChanged. It raises the base change event first, then PropertyChanged for both
 * properties through this class's own event, which hides the inherited one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers
{
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, INotifyPropertyChanged
    {
        public ObservableCollection()
            : base()
        {
        }

        public ObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public void UpdateWith(IEnumerable<T> newItems)
        {
            // On iOS the list is rebuilt by clearing it and adding each item again, which gives a
            // Reset followed by one Add per item.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Clear();

                foreach (var item in newItems)
                {
                    Add(item);
                }
            }
            else
            {
                // Items is copied with ToList so that removing items does not break the loop.
                // Contains uses the element type's equality to decide which items are no longer
                // wanted.
                foreach (var item in this.Items.ToList())
                {
                    if (!newItems.Contains(item))
                    {
                        this.Remove(item);
                    }
                }

                // Walks newItems in order, moving each item already present to its target index
                // and inserting any other item there. Example: current [A,B] and new [B,C]. A is
                // removed, leaving [B]. B is found at 0 and stays. C is inserted at 1.
                for (int newItemIndex = 0; newItemIndex < newItems.Count(); newItemIndex++)
                {
                    var newItem = newItems.ElementAt(newItemIndex);

                    var foundIndex = this.IndexOf(newItem);

                    if (foundIndex >= 0)
                    {
                        if (foundIndex != newItemIndex)
                        {
                            this.Move(foundIndex, newItemIndex);
                        }

                        continue;
                    }

                    this.Insert(newItemIndex, newItem);
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Raised after the base event, so listeners read the count after the change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasAny"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
        }

        public bool HasAny => Count > 0;

        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
