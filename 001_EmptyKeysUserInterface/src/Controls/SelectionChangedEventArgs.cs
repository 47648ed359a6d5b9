using System.Collections;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Tells which items a selection change removed and added.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangedEventArgs"/> class.
        /// </summary>
        public SelectionChangedEventArgs(IList<ItemsControl.ItemInfo> removedInfos, IList<ItemsControl.ItemInfo> addedInfos, object source)
        {
            this.Source = source;
            this.RemovedItems = new List<object>();
            foreach (var info in removedInfos)
            {
                this.RemovedItems.Add(info.Item);
            }

            this.AddedItems = new List<object>();
            foreach (var info in addedInfos)
            {
                this.AddedItems.Add(info.Item);
            }
        }

        /// <summary>
        /// Gets the items that were unselected.
        /// </summary>
        public IList RemovedItems { get; private set; }

        /// <summary>
        /// Gets the items that were selected.
        /// </summary>
        public IList AddedItems { get; private set; }
    }
}
