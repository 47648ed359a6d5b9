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

namespace EmptyKeys.UserInterface.Documents
{
    /// <summary>
    /// Undo/redo stacks of IUndoMemento&lt;T&gt;: ctor(T target, int undoLimit (-1 = unlimited)), Store, Undo, Redo, Clear, IsEnabled, UndoLimit. Must be at least internal because TextBoxBase exposes UndoManager&lt;TextEditor&gt; (TextEditor is internal).
    /// </summary>
    internal class UndoManager<T>
    {
        internal UndoManager(T target, int undoLimit)
        {
        }

        internal void Clear()
        {
        }

        internal bool IsEnabled { get; set; }

        internal void Redo()
        {
        }

        internal void Store(IUndoMemento<T> memento)
        {
        }

        internal void Undo()
        {
        }

        internal int UndoLimit { get; set; }
    }
}
