using System;
using System.Collections;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// An items control whose items can be selected. A container is selected when its attached
    /// <see cref="IsSelectedProperty"/> is true; the selector keeps its selected items in step.
    /// </summary>
    public abstract class Selector : ItemsControl
    {
        private static readonly Type typeOfThis = typeof(Selector);

        /// <summary>
        /// Identifies the attached IsSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty;

        /// <summary>
        /// Identifies the SelectedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty;

        /// <summary>
        /// Identifies the SelectedItem dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// Identifies the Selected routed event, raised on a container that becomes selected.
        /// </summary>
        public static readonly RoutedEvent SelectedEvent;

        /// <summary>
        /// Identifies the Unselected routed event, raised on a container that stops being selected.
        /// </summary>
        public static readonly RoutedEvent UnselectedEvent;

        internal static readonly DependencyProperty SelectedItemsImplProperty;

        /// <summary>
        /// The selected items in the order they were selected, kept in step at the moment a
        /// container's IsSelected changes.
        /// </summary>
        internal List<ItemsControl.ItemInfo> _selectedItems = new List<ItemsControl.ItemInfo>();

        private bool updatingPublicProperties;

        static Selector()
        {
            IsSelectedProperty = DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeOfThis,
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));
            SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeOfThis,
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexPropertyChanged));
            SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeOfThis,
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemPropertyChanged));
            SelectedItemsImplProperty = DependencyProperty.Register("SelectedItems", typeof(IList), typeOfThis,
                new FrameworkPropertyMetadata(null));
            SelectedEvent = EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
            UnselectedEvent = EventManager.RegisterRoutedEvent("Unselected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Selector"/> class.
        /// </summary>
        protected Selector()
        {
            this.SetValue(SelectedItemsImplProperty, new List<object>());
        }

        /// <summary>
        /// Gets or sets the index of the first selected item, or -1.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first selected item, or null.
        /// </summary>
        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        internal IList SelectedItemsImpl
        {
            get { return (IList)this.GetValue(SelectedItemsImplProperty); }
        }

        internal object InternalSelectedItem
        {
            get { return this._selectedItems.Count > 0 ? this._selectedItems[0].Item : null; }
        }

        /// <summary>
        /// Gets or sets whether several items may be selected.
        /// </summary>
        internal bool CanSelectMultiple { get; set; }

        /// <summary>
        /// Gets or sets whether a bulk selection change is running; meanwhile single changes
        /// raise no SelectionChanged.
        /// </summary>
        internal bool IsSelectionActive { get; set; }

        /// <summary>
        /// Gets whether the element is selected.
        /// </summary>
        public static bool GetIsSelected(DependencyObject element)
        {
            return (bool)element.GetValue(IsSelectedProperty);
        }

        /// <summary>
        /// Sets whether the element is selected.
        /// </summary>
        public static void SetIsSelected(DependencyObject element, bool isSelected)
        {
            element.SetValue(IsSelectedProperty, isSelected);
        }

        /// <summary>
        /// Selects only the given item (none for null).
        /// </summary>
        internal void SelectJustThisItem(ItemsControl.ItemInfo info)
        {
            bool wasActive = this.IsSelectionActive;
            this.IsSelectionActive = true;
            var removed = new List<ItemsControl.ItemInfo>();
            foreach (var selected in this._selectedItems.ToArray())
            {
                if (info != null && selected.Index == info.Index)
                {
                    continue;
                }

                removed.Add(selected);
                this._selectedItems.Remove(selected);
                if (selected.Container != null)
                {
                    selected.Container.SetValue(IsSelectedProperty, false);
                }
            }

            var added = new List<ItemsControl.ItemInfo>();
            if (info != null && this._selectedItems.Count == 0)
            {
                added.Add(info);
                if (info.Container != null)
                {
                    info.Container.SetValue(IsSelectedProperty, true);
                }

                if (this._selectedItems.Count == 0)
                {
                    this._selectedItems.Add(info);
                }
            }

            this.IsSelectionActive = wasActive;
            this.UpdatePublicSelectionProperties();
            if (removed.Count > 0 || added.Count > 0)
            {
                this.OnSelectionChanged(new SelectionChangedEventArgs(removed, added, this));
            }
        }

        /// <summary>
        /// Sets SelectedIndex, SelectedItem and the selected items list from the selection.
        /// </summary>
        internal void UpdatePublicSelectionProperties()
        {
            bool wasUpdating = this.updatingPublicProperties;
            this.updatingPublicProperties = true;
            IList list = this.SelectedItemsImpl;
            list.Clear();
            foreach (var info in this._selectedItems)
            {
                list.Add(info.Item);
            }

            var first = this._selectedItems.Count > 0 ? this._selectedItems[0] : null;
            this.SelectedIndex = first == null ? -1 : first.Index;
            this.SelectedItem = first == null ? null : first.Item;
            this.updatingPublicProperties = wasUpdating;
        }

        /// <summary>
        /// Called when SelectedIndex changed, with the newly indexed item (null for none).
        /// </summary>
        internal virtual void OnSelectedIndexChanged(ItemsControl.ItemInfo itemInfo)
        {
        }

        /// <summary>
        /// Called when SelectedItem changed.
        /// </summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when items were selected or unselected.
        /// </summary>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
        }

        internal override void OnItemsChangedInternal()
        {
            // Entries follow their items to new indexes; entries of items that left are dropped.
            bool wasActive = this.IsSelectionActive;
            this.IsSelectionActive = true;
            foreach (var info in this._selectedItems.ToArray())
            {
                info.Index = this.Items.IndexOf(info.Item);
                if (info.Index < 0)
                {
                    this._selectedItems.Remove(info);
                }
                else
                {
                    info.Container = this.ContainerFromIndex(info.Index);
                    if (info.Container != null)
                    {
                        info.Container.SetValue(IsSelectedProperty, true);
                    }
                }
            }

            this.IsSelectionActive = wasActive;

            this.UpdatePublicSelectionProperties();
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = d as UIElement;
            if (container == null)
            {
                return;
            }

            bool isSelected = (bool)e.NewValue;
            container.RaiseEvent(new RoutedEventArgs(isSelected ? SelectedEvent : UnselectedEvent, container));
            var host = container.Parent as Panel;
            var selector = host == null ? null : host.TemplatedParent as Selector;
            if (selector != null && selector.ItemsHost == host)
            {
                selector.OnContainerSelectionChanged(container, isSelected);
            }
        }

        private void OnContainerSelectionChanged(UIElement container, bool isSelected)
        {
            int index = this.IndexFromContainer(container);
            if (index < 0)
            {
                return;
            }

            var info = this._selectedItems.Find(i => i.Index == index);
            var removed = new List<ItemsControl.ItemInfo>();
            var added = new List<ItemsControl.ItemInfo>();
            bool wasActive = this.IsSelectionActive;
            this.IsSelectionActive = true;
            if (isSelected)
            {
                if (info == null)
                {
                    if (!this.CanSelectMultiple)
                    {
                        // One selected item at most: the others are unselected first.
                        foreach (var other in this._selectedItems.ToArray())
                        {
                            removed.Add(other);
                            this._selectedItems.Remove(other);
                            if (other.Container != null)
                            {
                                other.Container.SetValue(IsSelectedProperty, false);
                            }
                        }
                    }

                    info = new ItemsControl.ItemInfo(this.Items[index], container, index);
                    this._selectedItems.Add(info);
                    added.Add(info);
                }
            }
            else if (info != null)
            {
                this._selectedItems.Remove(info);
                removed.Add(info);
            }

            this.IsSelectionActive = wasActive;
            if (removed.Count == 0 && added.Count == 0)
            {
                return;
            }

            if (!wasActive)
            {
                this.UpdatePublicSelectionProperties();
                this.OnSelectionChanged(new SelectionChangedEventArgs(removed, added, this));
            }
        }

        private static void OnSelectedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selector = (Selector)d;
            var info = selector.ItemInfoFromIndex((int)e.NewValue);
            if (!selector.updatingPublicProperties)
            {
                selector.SelectJustThisItem(info);
            }

            selector.OnSelectedIndexChanged(info);
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selector = (Selector)d;
            if (!selector.updatingPublicProperties)
            {
                selector.SelectJustThisItem(selector.ItemInfoFromIndex(selector.Items.IndexOf(e.NewValue)));
            }

            selector.OnSelectedItemChanged(e);
        }
    }
}
