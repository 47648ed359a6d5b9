using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Documents;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Items host with container generation: Items (count/indexer/IndexOf), ItemsSource (IEnumerable, cast to IList), internal ItemsHost (the Panel whose Children are containers, null slots = virtualized), protected virtual GetContainerForItemOverride / IsItemItsOwnContainerOverride / SetContainer / OnItemInserted / OnItemRemoved / OnItemsCleared / OnItemsSourceChanged, internal helpers ItemFromContainer, IndexFromContainer, ItemInfoFromIndex, GetItemOrContainerFromContainer, SetItem/ResetItem (create/drop one container: the virtualization primitive used by ListBox/DataGrid), BringItemIntoView(object), BringTargetIntoView(UIElement, ScrollViewer), InternalItemTemplate, nested ItemInfo.
    /// </summary>
    public class ItemsControl : Control
    {
        public ItemsControl()
        {
        }

        internal void BringItemIntoView(object item)
        {
        }

        internal void BringTargetIntoView(UIElement targetObject, ScrollViewer scrollViewer)
        {
        }

        protected virtual UIElement GetContainerForItemOverride(object item)
        {
            throw new System.NotImplementedException();
        }

        internal object GetItemOrContainerFromContainer(UIElement container)
        {
            throw new System.NotImplementedException();
        }

        internal int IndexFromContainer(UIElement container)
        {
            throw new System.NotImplementedException();
        }

        internal DataTemplate InternalItemTemplate { get; set; }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            throw new System.NotImplementedException();
        }

        internal object ItemFromContainer(UIElement container)
        {
            throw new System.NotImplementedException();
        }

        internal ItemsControl.ItemInfo ItemInfoFromIndex(int index)
        {
            throw new System.NotImplementedException();
        }

        public ItemCollection Items { get; set; }

        internal Panel ItemsHost { get; set; }

        public IEnumerable ItemsSource { get; set; }

        protected virtual void OnItemInserted(int index)
        {
        }

        protected virtual void OnItemRemoved()
        {
        }

        protected virtual void OnItemsCleared()
        {
        }

        protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        internal void ResetItem(int index)
        {
        }

        protected virtual void SetContainer(UIElement itemContainer, UIElement contentVisual)
        {
        }

        internal void SetItem(int index, object item)
        {
        }
    
        /// <summary>
        /// An item with its container and index.
        /// </summary>
        public class ItemInfo
        {
            public ItemInfo(object item, UIElement container, int index)
            {
                this.Item = item;
                this.Container = container;
                this.Index = index;
            }

            public object Item { get; set; }

            public UIElement Container { get; set; }

            public int Index { get; set; }
        }
    }
}
