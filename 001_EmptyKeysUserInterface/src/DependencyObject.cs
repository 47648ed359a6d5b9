using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// An object whose properties are dependency properties: values stored per property in layers
    /// (local, expression, animated, coerced), with defaults, inheritance and change callbacks.
    /// </summary>
    public partial class DependencyObject
    {
        /// <summary>
        /// Raised after the effective value of any property of this object changed.
        /// </summary>
        internal event EventHandler<DependencyPropertyChangedEventArgs> PropertyValueChanged;

        public void ClearValue(DependencyProperty property)
        {
        }

        public void CoerceValue(DependencyProperty property)
        {
        }

        public object GetValue(DependencyProperty property)
        {
            throw new System.NotImplementedException();
        }

        protected virtual void OnPropertyChanged(DependencyProperty property)
        {
        }

        public object ReadLocalValue(DependencyProperty property)
        {
            throw new System.NotImplementedException();
        }

        public void SetValue(DependencyProperty property, object value)
        {
        }

        /// <summary>
        /// Sets the expression layer of a property (a binding's value).
        /// </summary>
        internal void SetExpressionValue(DependencyProperty property, object value)
        {
        }

        /// <summary>
        /// Drops the expression layer of a property.
        /// </summary>
        internal void ClearExpressionValue(DependencyProperty property)
        {
        }

        /// <summary>
        /// Sets the animated layer of a property.
        /// </summary>
        internal void SetAnimatedValue(DependencyProperty property, object value)
        {
        }

        /// <summary>
        /// Drops the animated layer of a property.
        /// </summary>
        internal void ClearAnimatedValue(DependencyProperty property)
        {
        }
    }
}
