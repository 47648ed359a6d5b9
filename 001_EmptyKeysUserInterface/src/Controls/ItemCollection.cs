using System.Collections;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The items of an <see cref="ItemsControl"/>, in the order of its items source.
    /// </summary>
    public class ItemCollection : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets the item at the given index.
        /// </summary>
        public object this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// Gets the index of the item, or -1.
        /// </summary>
        public int IndexOf(object item)
        {
            return this.items.IndexOf(item);
        }

        /// <summary>
        /// Returns an enumerator over the items.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        internal void Insert(int index, object item)
        {
            this.items.Insert(index, item);
        }

        internal void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        internal void Clear()
        {
            this.items.Clear();
        }
    }
}
