using System;
using System.Collections;
using System.Collections.Specialized;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// A control that shows a list of items. Each item gets a container (made by
    /// <see cref="GetContainerForItemOverride"/>) in the items host panel of the template; a null
    /// slot in the host is an item without a container.
    /// </summary>
    public class ItemsControl : Control
    {
        private static readonly Type typeOfThis = typeof(ItemsControl);

        /// <summary>
        /// Identifies the ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty;

        /// <summary>
        /// Identifies the ItemTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty;

        static ItemsControl()
        {
            ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeOfThis,
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnItemsSourceChanged));
            ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeOfThis,
                new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsControl"/> class.
        /// </summary>
        public ItemsControl()
        {
            this.Items = new ItemCollection();
        }

        /// <summary>
        /// Gets the items (the items source's elements).
        /// </summary>
        public ItemCollection Items { get; private set; }

        /// <summary>
        /// Gets or sets the collection the items come from. An <see cref="INotifyCollectionChanged"/>
        /// source is followed.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that shows a data item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }

        internal DataTemplate InternalItemTemplate
        {
            get { return this.ItemTemplate; }
        }

        /// <summary>
        /// Gets the panel of the template marked as items host; its children are the containers.
        /// </summary>
        internal Panel ItemsHost { get; private set; }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ItemsControl)d;
            var oldSource = e.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= control.OnSourceCollectionChanged;
            }

            var newSource = e.NewValue as INotifyCollectionChanged;
            if (newSource != null)
            {
                newSource.CollectionChanged += control.OnSourceCollectionChanged;
            }

            control.ResetItems();
            control.OnItemsSourceChanged(e);
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ItemsHost = null;
            if (this.Template != null && this.Template.TemplateCache.ContainsKey(this))
            {
                foreach (var element in this.Template.TemplateCache[this].Values)
                {
                    var panel = element as Panel;
                    if (panel != null && panel.IsItemsHost)
                    {
                        this.ItemsHost = panel;
                        break;
                    }
                }
            }

            this.GenerateContainers();
        }

        /// <summary>
        /// Tells whether the item is shown as it is, without a container.
        /// </summary>
        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        /// <summary>
        /// Creates the container of an item; null leaves the item without one.
        /// </summary>
        protected virtual UIElement GetContainerForItemOverride(object item)
        {
            return new ContentPresenter();
        }

        /// <summary>
        /// Puts the visual that shows an item into its container.
        /// </summary>
        protected virtual void SetContainer(UIElement itemContainer, UIElement contentVisual)
        {
            var presenter = itemContainer as ContentPresenter;
            if (presenter != null)
            {
                presenter.Content = contentVisual;
            }
        }

        /// <summary>
        /// Called after an item was inserted into the items source and its slot into the host.
        /// </summary>
        protected virtual void OnItemInserted(int index)
        {
        }

        /// <summary>
        /// Called after an item was removed.
        /// </summary>
        protected virtual void OnItemRemoved()
        {
        }

        /// <summary>
        /// Called after all containers were dropped, before they are made again.
        /// </summary>
        protected virtual void OnItemsCleared()
        {
        }

        /// <summary>
        /// Called after the items source changed and the items were rebuilt.
        /// </summary>
        protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called after any change of the items or of a container.
        /// </summary>
        internal virtual void OnItemsChangedInternal()
        {
        }

        internal object ItemFromContainer(UIElement container)
        {
            int index = this.IndexFromContainer(container);
            return index < 0 ? null : this.Items[index];
        }

        internal int IndexFromContainer(UIElement container)
        {
            if (this.ItemsHost == null || container == null)
            {
                return -1;
            }

            return this.ItemsHost.Children.IndexOf(container);
        }

        internal object GetItemOrContainerFromContainer(UIElement container)
        {
            return this.ItemFromContainer(container);
        }

        internal ItemInfo ItemInfoFromIndex(int index)
        {
            if (index < 0 || index >= this.Items.Count)
            {
                return null;
            }

            return new ItemInfo(this.Items[index], this.ContainerFromIndex(index), index);
        }

        internal UIElement ContainerFromIndex(int index)
        {
            if (this.ItemsHost == null || index < 0 || index >= this.ItemsHost.Children.Count)
            {
                return null;
            }

            return this.ItemsHost.Children[index];
        }

        /// <summary>
        /// Makes a container for the item at index (in place of its slot); the selection entries
        /// then follow the new containers.
        /// </summary>
        internal void SetItem(int index, object item)
        {
            if (this.ItemsHost == null || index < 0 || index >= this.ItemsHost.Children.Count)
            {
                return;
            }

            this.ItemsHost.Children.RemoveAt(index);
            this.ItemsHost.Children.Insert(index, this.CreateContainer(item));
            this.OnItemsChangedInternal();
        }

        /// <summary>
        /// Drops the container of the item at index, leaving a null slot.
        /// </summary>
        internal void ResetItem(int index)
        {
            if (this.ItemsHost == null || index < 0 || index >= this.ItemsHost.Children.Count)
            {
                return;
            }

            this.ItemsHost.Children.RemoveAt(index);
            this.ItemsHost.Children.Insert(index, null);
        }

        internal void BringItemIntoView(object item)
        {
            var container = this.ContainerFromIndex(this.Items.IndexOf(item));
            if (container != null)
            {
                container.BringIntoView();
            }
        }

        /// <summary>
        /// Scrolls the viewer the least amount that shows the whole target. On an axis where the
        /// target already spans the viewport nothing scrolls.
        /// </summary>
        internal void BringTargetIntoView(UIElement targetObject, ScrollViewer scrollViewer)
        {
            if (targetObject == null || scrollViewer == null || scrollViewer.Presenter == null)
            {
                return;
            }

            // The target is measured from the scrolled content, both placed by the same layout, so
            // a second call before the next layout gives the same offsets.
            UIElement content = scrollViewer.Presenter.Content as UIElement ?? scrollViewer.Presenter.ContentVisualTree;
            PointF origin = content != null ? content.VisualPosition : scrollViewer.Presenter.VisualPosition;
            float top = targetObject.VisualPosition.Y - origin.Y;
            float left = targetObject.VisualPosition.X - origin.X;
            Size size = targetObject.RenderSize;
            if (top < scrollViewer.VerticalOffset && top + size.Height < scrollViewer.VerticalOffset + scrollViewer.ViewportHeight)
            {
                scrollViewer.ScrollToVerticalOffset(top);
            }
            else if (top > scrollViewer.VerticalOffset && top + size.Height > scrollViewer.VerticalOffset + scrollViewer.ViewportHeight)
            {
                scrollViewer.ScrollToVerticalOffset(top + size.Height - scrollViewer.ViewportHeight);
            }

            if (left < scrollViewer.HorizontalOffset && left + size.Width < scrollViewer.HorizontalOffset + scrollViewer.ViewportWidth)
            {
                scrollViewer.ScrollToHorizontalOffset(left);
            }
            else if (left > scrollViewer.HorizontalOffset && left + size.Width > scrollViewer.HorizontalOffset + scrollViewer.ViewportWidth)
            {
                scrollViewer.ScrollToHorizontalOffset(left + size.Width - scrollViewer.ViewportWidth);
            }
        }

        private UIElement CreateContainer(object item)
        {
            if (this.IsItemItsOwnContainerOverride(item))
            {
                return item as UIElement;
            }

            UIElement container = this.GetContainerForItemOverride(item);
            if (container == null)
            {
                return null;
            }

            container.DataContext = item;
            UIElement visual = item as UIElement;
            if (visual == null && item != null)
            {
                // Data is shown through the item template, else through the template the theme
                // or the resources keep for its type.
                DataTemplate template = this.InternalItemTemplate ?? this.FindResource(item.GetType()) as DataTemplate;
                if (template != null)
                {
                    visual = new ContentPresenter { ContentTemplate = template, Content = item };
                }
            }

            if (visual != null)
            {
                this.SetContainer(container, visual);
            }

            return container;
        }

        private void ResetItems()
        {
            this.Items.Clear();
            IEnumerable source = this.ItemsSource;
            if (source != null)
            {
                foreach (object item in source)
                {
                    this.Items.Insert(this.Items.Count, item);
                }
            }

            this.GenerateContainers();
        }

        private void GenerateContainers()
        {
            if (this.ItemsHost != null)
            {
                for (int i = this.ItemsHost.Children.Count - 1; i >= 0; i--)
                {
                    this.ItemsHost.Children.RemoveAt(i);
                }
            }

            this.OnItemsCleared();
            if (this.ItemsHost != null)
            {
                foreach (object item in this.Items)
                {
                    this.ItemsHost.Children.Insert(this.ItemsHost.Children.Count, this.CreateContainer(item));
                }
            }

            this.OnItemsChangedInternal();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.InsertItems(e.NewStartingIndex < 0 ? this.Items.Count : e.NewStartingIndex, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.RemoveItems(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    this.RemoveItems(e.OldStartingIndex, e.OldItems.Count);
                    this.InsertItems(e.NewStartingIndex, e.NewItems);
                    break;
                default:
                    this.ResetItems();
                    return;
            }

            this.OnItemsChangedInternal();
            this.InvalidateMeasure();
        }

        private void InsertItems(int index, IList newItems)
        {
            for (int i = 0; i < newItems.Count; i++)
            {
                this.Items.Insert(index + i, newItems[i]);
                if (this.ItemsHost != null)
                {
                    this.ItemsHost.Children.Insert(index + i, this.CreateContainer(newItems[i]));
                    this.OnItemInserted(index + i);
                }
            }
        }

        private void RemoveItems(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                this.Items.RemoveAt(index);
                if (this.ItemsHost != null)
                {
                    this.ItemsHost.Children.RemoveAt(index);
                    this.OnItemRemoved();
                }
            }
        }

        /// <summary>
        /// An item with its container and index.
        /// </summary>
        public class ItemInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ItemInfo"/> class.
            /// </summary>
            public ItemInfo(object item, UIElement container, int index)
            {
                this.Item = item;
                this.Container = container;
                this.Index = index;
            }

            /// <summary>
            /// Gets the item.
            /// </summary>
            public object Item { get; internal set; }

            /// <summary>
            /// Gets the container of the item, or null.
            /// </summary>
            public UIElement Container { get; internal set; }

            /// <summary>
            /// Gets the index of the item.
            /// </summary>
            public int Index { get; internal set; }
        }
    }
}
