using System;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Describes how a data item is shown: a factory builds the element tree for it. A
    /// <see cref="ContentPresenter"/> uses its ContentTemplate, or a data template found as a
    /// resource keyed by the item's type.
    /// </summary>
    public class DataTemplate
    {
        private readonly Func<UIElement, UIElement> createMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTemplate"/> class.
        /// </summary>
        /// <param name="createMethod">The factory; it gets the element that shows the item.</param>
        public DataTemplate(Func<UIElement, UIElement> createMethod)
        {
            this.createMethod = createMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTemplate"/> class for a data type.
        /// </summary>
        /// <param name="dataType">The type of the items it shows.</param>
        /// <param name="createMethod">The factory; it gets the element that shows the item.</param>
        public DataTemplate(Type dataType, Func<UIElement, UIElement> createMethod)
            : this(createMethod)
        {
            this.DataType = dataType;
        }

        /// <summary>
        /// Gets the type of the items this template shows.
        /// </summary>
        public Type DataType { get; private set; }

        /// <summary>
        /// Builds the tree for the parent's item. The root gets the parent as Parent and, when the
        /// parent is a content presenter, its content as DataContext.
        /// </summary>
        /// <param name="parent">The element that shows the item.</param>
        /// <returns>The root of the new tree.</returns>
        public UIElement CreateVisualTree(UIElement parent)
        {
            UIElement root = this.createMethod(parent);
            root.Parent = parent;
            var presenter = parent as ContentPresenter;
            if (presenter != null)
            {
                root.DataContext = presenter.Content;
            }

            return root;
        }
    }
}
