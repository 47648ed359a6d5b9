using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The children of a panel, in drawing order. Adding a child makes the panel its parent;
    /// slots may hold null (an item without a container). Every change re-measures the panel.
    /// </summary>
    public class UIElementCollection
    {
        private readonly List<UIElement> items = new List<UIElement>();
        private readonly UIElement parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIElementCollection"/> class.
        /// </summary>
        /// <param name="parent">The element that owns the children.</param>
        public UIElementCollection(UIElement parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Gets the number of slots.
        /// </summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets the child in a slot (may be null).
        /// </summary>
        /// <param name="index">The index.</param>
        public UIElement this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// Adds a child at the end.
        /// </summary>
        /// <param name="element">The child, or null for an empty slot.</param>
        public void Add(UIElement element)
        {
            this.Insert(this.items.Count, element);
        }

        /// <summary>
        /// Inserts a child.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="element">The child, or null for an empty slot.</param>
        public void Insert(int index, UIElement element)
        {
            this.items.Insert(index, element);
            if (element != null)
            {
                element.Parent = this.parent;
                element.CoerceValue(UIElement.IsEnabledProperty);
                element.InvalidateMeasure();
            }

            this.parent.InvalidateMeasure();
        }

        /// <summary>
        /// Removes a child.
        /// </summary>
        /// <param name="element">The child.</param>
        public void Remove(UIElement element)
        {
            int index = this.items.IndexOf(element);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the slot at an index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(int index)
        {
            UIElement element = this.items[index];
            this.items.RemoveAt(index);
            if (element != null && element.Parent == this.parent)
            {
                element.Parent = null;
            }

            this.parent.InvalidateMeasure();
        }

        /// <summary>
        /// Removes all children.
        /// </summary>
        public void Clear()
        {
            while (this.items.Count > 0)
            {
                this.RemoveAt(this.items.Count - 1);
            }
        }

        /// <summary>
        /// Gets the index of a child.
        /// </summary>
        /// <param name="element">The child.</param>
        /// <returns>The index, or -1.</returns>
        public int IndexOf(UIElement element)
        {
            return this.items.IndexOf(element);
        }
    }
}
