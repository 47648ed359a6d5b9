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

namespace EmptyKeys.UserInterface.Controls.Primitives
{
    /// <summary>
    /// Selection logic shared by ListBox/ComboBox/DataGrid/(TabControl): attached IsSelected (static IsSelectedProperty, Get/SetIsSelected, SelectedEvent/UnselectedEvent raised on the container when it changes), SelectedIndex/SelectedItem, internal InternalSelectedItem, CanSelectMultiple, IsSelectionActive, SelectedItemsImpl(+Property), internal field _selectedItems (list of ItemInfo kept in sync synchronously when a container's IsSelected flips), UpdatePublicSelectionProperties(), SelectJustThisItem(ItemInfo), and the hooks OnSelectedItemChanged / OnSelectionChanged (protected virtual) and OnSelectedIndexChanged(ItemInfo) (internal virtual).
    /// </summary>
    public abstract class Selector : ItemsControl
    {
        protected Selector()
        {
        }

        public static bool GetIsSelected(DependencyObject element)
        {
            throw new System.NotImplementedException();
        }

        public static readonly DependencyProperty IsSelectedProperty;

        public static readonly RoutedEvent SelectedEvent;

        internal static readonly DependencyProperty SelectedItemsImplProperty;

        public static void SetIsSelected(DependencyObject element, bool isSelected)
        {
        }

        public static readonly RoutedEvent UnselectedEvent;

        internal List<ItemsControl.ItemInfo> _selectedItems;

        internal bool CanSelectMultiple { get; set; }

        internal object InternalSelectedItem { get; set; }

        internal bool IsSelectionActive { get; set; }

        internal virtual void OnSelectedIndexChanged(ItemsControl.ItemInfo itemInfo)
        {
        }

        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
        }

        public int SelectedIndex { get; set; }

        public object SelectedItem { get; set; }

        internal IList SelectedItemsImpl { get; set; }

        internal void SelectJustThisItem(ItemsControl.ItemInfo info)
        {
        }

        internal void UpdatePublicSelectionProperties()
        {
        }
    }
}
