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
