namespace EmptyKeys.UserInterface.Media
{
    /// <summary>
    /// Walks the element tree (every element whose Parent is the one above it). Each element
    /// caches the element that laid it out (its position is relative to that one) and the result
    /// of its last layout; this helper drops those caches and finds elements by name.
    /// </summary>
    public class VisualTreeHelper
    {
        private static readonly VisualTreeHelper instance = new VisualTreeHelper();

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static VisualTreeHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets the cache generation; layout caches made in an older generation are not used.
        /// </summary>
        internal int Generation { get; private set; }

        /// <summary>
        /// Drops the layout caches of every element, so the next pass lays everything out again.
        /// </summary>
        public void ClearParentCache()
        {
            this.Generation++;
            ContextLayoutManager.Instance.IsLayoutDirty = true;
        }

        /// <summary>
        /// Drops the layout caches of an element and everything below it (used when a tree is
        /// detached).
        /// </summary>
        /// <param name="element">The top element.</param>
        public void ClearParentCache(UIElement element)
        {
            element.ClearLayoutCache();
            for (int i = 0; i < element.TreeChildren.Count; i++)
            {
                this.ClearParentCache(element.TreeChildren[i]);
            }
        }

        /// <summary>
        /// Finds the first element with a name, depth first from root (root included).
        /// </summary>
        /// <param name="root">The element to search from.</param>
        /// <param name="name">The name.</param>
        /// <returns>The element, or null.</returns>
        public UIElement FindElementByName(UIElement root, string name)
        {
            if (root.Name == name)
            {
                return root;
            }

            for (int i = 0; i < root.TreeChildren.Count; i++)
            {
                UIElement found = this.FindElementByName(root.TreeChildren[i], name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Makes root and every element below it measure, arrange and render again (after a
        /// resize or a DPI change).
        /// </summary>
        /// <param name="root">The top element.</param>
        public void InvalidateMeasure(UIElement root)
        {
            this.ClearParentCache(root);
            root.InvalidateMeasure();
        }
    }
}
