using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solribex.Presentation.View.Components.Graficos
{
    /// <summary>
    /// A list of at most a fixed number of items: adding to a full buffer drops the oldest. It
    /// enumerates oldest first and raises PropertyChanged (for all its properties, as the empty
    /// name says) on every change.
    /// </summary>
    public class CircularBuffer<T> : IEnumerable<T>, INotifyPropertyChanged
    {
        private readonly T[] items;
        private int first;

        public CircularBuffer(int capacity)
        {
            items = new T[capacity];
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count { get; private set; }

        /// <summary>
        /// Puts the item after the newest; when the buffer is full, the oldest item goes.
        /// </summary>
        public void Add(T item)
        {
            if (Count < items.Length)
            {
                items[(first + Count) % items.Length] = item;
                Count++;
            }
            else
            {
                items[first] = item;
                first = (first + 1) % items.Length;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int k = 0; k < Count; k++)
                yield return items[(first + k) % items.Length];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
