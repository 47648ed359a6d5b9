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
    /// Column model (DependencyObject, bindable: header binds HeaderStyle/ActualWidth, cells bind ElementStyle by name): Header, Width (DataGridLength), ActualWidth (get/set, NaN = not computed), MinWidth/MaxWidth, Visibility, nullable SortDirection, DataGridOwner (DataGrid.PerformSort target), internal ColumnHeader (set by DataGridColumnHeadersPresenter), static CreateDefaultColumn(PropertyInfo) for auto-generated columns.
    /// </summary>
    public class DataGridColumn : DependencyObject
    {
        public static DataGridColumn CreateDefaultColumn(PropertyInfo itemProperty)
        {
            throw new System.NotImplementedException();
        }

        public float ActualWidth { get; set; }

        internal DataGridColumnHeader ColumnHeader { get; set; }

        public DataGrid DataGridOwner { get; set; }

        public object Header { get; set; }

        public float MaxWidth { get; set; }

        public float MinWidth { get; set; }

        public ListSortDirection? SortDirection { get; set; }

        public Visibility Visibility { get; set; }

        public DataGridLength Width { get; set; }
    }
}
