/*
 * Observable collection that carries a grouping key and is filled once from any item sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelreRen.Helpers
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        private K key;
        public K Key
        {
            get { return key; }
            private set
            {
                // Raises PropertyChanged only when the key actually changes.
                if (object.Equals(key, value)) return;
                key = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Key"));
            }
        }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding through Items directly does not raise CollectionChanged for each item.
            foreach (var item in items)
                Items.Add(item);
        }
    }
}
