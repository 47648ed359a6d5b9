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
        private readonly Dictionary<int, EffectiveValueEntry> entries = new Dictionary<int, EffectiveValueEntry>();

        /// <summary>
        /// Raised after the effective value of any property of this object changed.
        /// </summary>
        internal event EventHandler<DependencyPropertyChangedEventArgs> PropertyValueChanged;

        /// <summary>
        /// Gets the object inherited values come from; null for an object outside the element tree.
        /// </summary>
        internal virtual DependencyObject InheritanceParent
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the effective value of a property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The coerced, animated, bound, local, inherited or default value, the first there is.</returns>
        public object GetValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            if (this.entries.TryGetValue(property.GlobalIndex, out entry))
            {
                if (entry.IsCoerced)
                {
                    return entry.ModifiedValue.CoercedValue;
                }

                object value = this.GetBaseValue(property, entry);
                if (value != DependencyProperty.UnsetValue)
                {
                    return value;
                }
            }

            return this.GetInheritedOrDefaultValue(property);
        }

        /// <summary>
        /// Sets the local value of a property; UnsetValue clears it.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void SetValue(DependencyProperty property, object value)
        {
            value = property.ConvertValue(value);
            if (value == DependencyProperty.UnsetValue)
            {
                this.ClearValue(property);
                return;
            }

            EffectiveValueEntry entry;
            this.entries.TryGetValue(property.GlobalIndex, out entry);
            bool hasExpression = entry != null && entry.IsExpression;
            this.UpdateValue(property, value, hasExpression, value, entry != null && entry.IsAnimated, AnimatedValueOf(entry));
        }

        /// <summary>
        /// Clears the local value of a property.
        /// </summary>
        /// <param name="property">The property.</param>
        public void ClearValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            if (this.entries.TryGetValue(property.GlobalIndex, out entry))
            {
                this.UpdateValue(property, DependencyProperty.UnsetValue, entry.IsExpression, ExpressionValueOf(entry), entry.IsAnimated, AnimatedValueOf(entry));
            }
        }

        /// <summary>
        /// Runs the coerce callback of a property again on its current value.
        /// </summary>
        /// <param name="property">The property.</param>
        public void CoerceValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            this.entries.TryGetValue(property.GlobalIndex, out entry);
            this.UpdateValue(property, LocalValueOf(entry), entry != null && entry.IsExpression, ExpressionValueOf(entry), entry != null && entry.IsAnimated, AnimatedValueOf(entry));
        }

        /// <summary>
        /// Reads the local value of a property; a resource reference is resolved.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The local value, or UnsetValue when there is none.</returns>
        public object ReadLocalValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            if (this.entries.TryGetValue(property.GlobalIndex, out entry))
            {
                return entry.ReadLocalValue(this, property);
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Called after the effective value of a property changed.
        /// </summary>
        /// <param name="property">The property.</param>
        protected virtual void OnPropertyChanged(DependencyProperty property)
        {
        }

        /// <summary>
        /// Sets the expression layer of a property (a binding's value).
        /// </summary>
        internal void SetExpressionValue(DependencyProperty property, object value)
        {
            EffectiveValueEntry entry;
            this.entries.TryGetValue(property.GlobalIndex, out entry);
            this.UpdateValue(property, LocalValueOf(entry), true, property.ConvertValue(value), entry != null && entry.IsAnimated, AnimatedValueOf(entry));
        }

        /// <summary>
        /// Drops the expression layer of a property.
        /// </summary>
        internal void ClearExpressionValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            if (this.entries.TryGetValue(property.GlobalIndex, out entry))
            {
                this.UpdateValue(property, LocalValueOf(entry), false, null, entry.IsAnimated, AnimatedValueOf(entry));
            }
        }

        /// <summary>
        /// Sets the animated layer of a property.
        /// </summary>
        internal void SetAnimatedValue(DependencyProperty property, object value)
        {
            EffectiveValueEntry entry;
            this.entries.TryGetValue(property.GlobalIndex, out entry);
            this.UpdateValue(property, LocalValueOf(entry), entry != null && entry.IsExpression, ExpressionValueOf(entry), true, property.ConvertValue(value));
        }

        /// <summary>
        /// Drops the animated layer of a property.
        /// </summary>
        internal void ClearAnimatedValue(DependencyProperty property)
        {
            EffectiveValueEntry entry;
            if (this.entries.TryGetValue(property.GlobalIndex, out entry))
            {
                this.UpdateValue(property, LocalValueOf(entry), entry.IsExpression, ExpressionValueOf(entry), false, null);
            }
        }

        /// <summary>
        /// Tells whether the object holds any value of its own for the property (any layer).
        /// </summary>
        internal bool HasOwnValue(DependencyProperty property)
        {
            return this.entries.ContainsKey(property.GlobalIndex);
        }

        /// <summary>
        /// Reports a changed effective value: the property's callback (on objects it applies to),
        /// OnPropertyChanged, PropertyValueChanged, then the objects that inherit the value.
        /// </summary>
        internal void NotifyPropertyChange(DependencyProperty property, object oldValue, object newValue)
        {
            DependencyPropertyChangedEventArgs args = new DependencyPropertyChangedEventArgs(newValue, oldValue, property);
            PropertyChangedCallback callback = property.DefaultMetadata.PropertyChangedCallback;
            if (callback != null && property.AppliesTo(this))
            {
                callback(this, args);
            }

            this.OnPropertyChanged(property);
            EventHandler<DependencyPropertyChangedEventArgs> handler = this.PropertyValueChanged;
            if (handler != null)
            {
                handler(this, args);
            }

            if (property.DefaultMetadata.Inherits)
            {
                this.OnInheritedValueChanged(property, oldValue, newValue);
            }
        }

        /// <summary>
        /// Passes a changed inheritable value on to the objects that inherit it.
        /// </summary>
        internal virtual void OnInheritedValueChanged(DependencyProperty property, object oldValue, object newValue)
        {
        }

        private static object LocalValueOf(EffectiveValueEntry entry)
        {
            return entry == null ? DependencyProperty.UnsetValue : entry.LocalValue;
        }

        private static object ExpressionValueOf(EffectiveValueEntry entry)
        {
            return entry != null && entry.IsExpression ? entry.ModifiedValue.ExpressionValue : null;
        }

        private static object AnimatedValueOf(EffectiveValueEntry entry)
        {
            return entry != null && entry.IsAnimated ? entry.ModifiedValue.AnimatedValue : null;
        }

        /// <summary>
        /// The value before coercion: animated, else expression, else local; UnsetValue with none.
        /// </summary>
        private object GetBaseValue(DependencyProperty property, EffectiveValueEntry entry)
        {
            object value;
            if (entry.IsAnimated)
            {
                value = entry.ModifiedValue.AnimatedValue;
            }
            else if (entry.IsExpression)
            {
                value = entry.ModifiedValue.ExpressionValue;
            }
            else
            {
                value = entry.LocalValue;
            }

            ResourceReferenceExpression reference = value as ResourceReferenceExpression;
            if (reference != null && property.PropertyType != typeof(ResourceReferenceExpression))
            {
                value = reference.GetValue(this);
            }

            return value;
        }

        private object GetInheritedOrDefaultValue(DependencyProperty property)
        {
            if (property.DefaultMetadata.Inherits)
            {
                for (DependencyObject ancestor = this.InheritanceParent; ancestor != null; ancestor = ancestor.InheritanceParent)
                {
                    if (ancestor.entries.ContainsKey(property.GlobalIndex))
                    {
                        return ancestor.GetValue(property);
                    }
                }
            }

            return property.DefaultMetadata.DefaultValue;
        }

        /// <summary>
        /// Rebuilds the entry of a property from its layers, coerces it, and reports a change of
        /// the effective value.
        /// </summary>
        private void UpdateValue(DependencyProperty property, object localValue, bool hasExpression, object expressionValue, bool isAnimated, object animatedValue)
        {
            object oldValue = this.GetValue(property);
            EffectiveValueEntry entry = localValue == DependencyProperty.UnsetValue
                ? new EffectiveValueEntry(property, ValueSource.Unknown)
                : new EffectiveValueEntry(property, ValueSource.Local, localValue);
            if (hasExpression)
            {
                entry.SetExpressionValue(expressionValue);
            }

            if (isAnimated)
            {
                entry.SetAnimatedValue(animatedValue);
            }

            bool hasLayers = localValue != DependencyProperty.UnsetValue || hasExpression || isAnimated;
            if (hasLayers)
            {
                this.entries[property.GlobalIndex] = entry;
            }
            else
            {
                this.entries.Remove(property.GlobalIndex);
            }

            CoerceValueCallback coerce = property.DefaultMetadata.CoerceValueCallback;
            if (coerce != null && property.AppliesTo(this))
            {
                object baseValue = this.GetValue(property);
                object coerced = property.ConvertValue(coerce(this, baseValue));
                if (!Equals(coerced, baseValue))
                {
                    entry.SetCoercedValue(coerced);
                    this.entries[property.GlobalIndex] = entry;
                }
            }

            object newValue = this.GetValue(property);
            if (!Equals(oldValue, newValue))
            {
                this.NotifyPropertyChange(property, oldValue, newValue);
            }
        }
    }
}
