using System.Collections;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The row or column definitions of a grid. Adding one makes the grid measure again.
    /// </summary>
    /// <typeparam name="T">The definition type.</typeparam>
    public class DefinitionCollection<T> : IEnumerable<T> where T : DefinitionBase
    {
        private readonly List<T> items = new List<T>();
        private readonly UIElement parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionCollection{T}"/> class.
        /// </summary>
        /// <param name="parent">The grid that owns the definitions.</param>
        public DefinitionCollection(UIElement parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Gets the number of definitions.
        /// </summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets the definition at the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        public T this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// Adds a definition and makes the grid measure again.
        /// </summary>
        /// <param name="item">The definition.</param>
        public void Add(T item)
        {
            item.Parent = this.parent;
            this.items.Add(item);
            this.parent.InvalidateMeasure();
        }

        /// <summary>
        /// Returns an enumerator over the definitions.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
