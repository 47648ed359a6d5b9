using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Data bindings of a dependency object.
    /// </summary>
    public partial class DependencyObject
    {
        public void SetBinding(DependencyProperty property, Binding binding)
        {
        }

        public void ClearAllBindings()
        {
        }
    }
}
