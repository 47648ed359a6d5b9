using System.Collections.Generic;
using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Data bindings of a dependency object.
    /// </summary>
    public partial class DependencyObject
    {
        private Dictionary<DependencyProperty, BindingExpression> bindings;

        /// <summary>
        /// Binds a property; a binding already set on that property is replaced.
        /// </summary>
        /// <param name="property">The target property.</param>
        /// <param name="binding">The binding.</param>
        public void SetBinding(DependencyProperty property, Binding binding)
        {
            if (this.bindings == null)
            {
                this.bindings = new Dictionary<DependencyProperty, BindingExpression>();
            }

            BindingExpression expression;
            if (this.bindings.TryGetValue(property, out expression))
            {
                expression.Detach();
            }

            expression = new BindingExpression(this, property, binding);
            this.bindings[property] = expression;
            expression.Attach();
        }

        /// <summary>
        /// Tells whether a binding gives the property its value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>True when the property's expression layer holds a bound value.</returns>
        internal bool HasBindingValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            return this.entries.TryGetValue(property.GlobalIndex, out entry) && entry.IsExpression;
        }

        /// <summary>
        /// Gives a bound property its source's value again (e.g. after a trigger's value replaced it).
        /// </summary>
        /// <param name="property">The property; nothing happens when it has no binding.</param>
        internal void RefreshBinding(DependencyProperty property)
        {
            BindingExpression expression;
            if (this.bindings != null && this.bindings.TryGetValue(property, out expression))
            {
                expression.UpdateTarget();
            }
        }

        /// <summary>
        /// Removes every binding of this object; the bound properties fall back to their other values.
        /// </summary>
        public void ClearAllBindings()
        {
            if (this.bindings == null)
            {
                return;
            }

            List<BindingExpression> expressions = new List<BindingExpression>(this.bindings.Values);
            this.bindings.Clear();
            foreach (BindingExpression expression in expressions)
            {
                expression.Detach();
            }
        }
    }
}
