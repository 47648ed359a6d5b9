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
    /// *implied: never named by src*; used in ComboBox.cs, DataGrid.cs, DataGridCellsPresenter.cs, ListBox.cs.
    /// </summary>
    public class ItemCollection
    {
        public int Count { get; set; }

        public int IndexOf(object item)
        {
            throw new System.NotImplementedException();
        }

        public object this[int index] { get { throw new System.NotImplementedException(); } }
    }
}
