/*
 * Stores one dependency property's value together with a bit-flag ValueSource that records where
 * the value came from. When coercion, an expression or an animation is applied, the plain value is
 * wrapped once in a ModifiedValue that keeps the original as BaseValue beside the modifier
 * results, and the Modified flag marks that the wrapping happened. LocalValue reads and writes
 * through the wrapper when it exists, so callers keep seeing the base value whatever modifiers are
 * stacked on it. Every Is…/Has… flag property goes through ReadFlag and WriteFlag on the single
 * _source field, so setting one flag never disturbs the others.
 */
using System;
namespace EmptyKeys.UserInterface
{
    class EffectiveValueEntry
    {
        private object _value;
        private int _propertyIndex;
        private ValueSource _source;
        internal object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        internal int PropertyIndex
        {
            get
            {
                return _propertyIndex;
            }
            set
            {
                _propertyIndex = value;
            }
        }
        internal ValueSource Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }
        /// <summary>
        /// Reads return UnsetValue unless the Local flag is set. The setter does not check or set
        /// Local, so assigning here alone does not make the getter return the new value.
        /// </summary>
        internal object LocalValue
        {
            get
            {
                if (IsLocal)
                {
                    if (!HasModifiers)
                    {
                        return Value;
                    }
                    return this.ModifiedValue.BaseValue;
                }
                return DependencyProperty.UnsetValue;
            }
            set
            {
                if (!HasModifiers)
                {
                    Value = value;
                }
                else
                {
                    this.ModifiedValue.BaseValue = value;
                }
            }
        }
        /// <summary>
        /// Null whenever _value has not been wrapped by EnsureModifiedValue.
        /// </summary>
        internal ModifiedValue ModifiedValue
        {
            get
            {
                return (_value as ModifiedValue);
            }
        }
        internal bool IsExpression
        {
            get
            {
                return ReadFlag(ValueSource.Expression);
            }
            private set
            {
                WriteFlag(ValueSource.Expression, value);
            }
        }
        internal bool IsAnimated
        {
            get
            {
                return ReadFlag(ValueSource.Animated);
            }
            private set
            {
                WriteFlag(ValueSource.Animated, value);
            }
        }
        internal bool IsCoerced
        {
            get
            {
                return ReadFlag(ValueSource.Coerced);
            }
            private set
            {
                WriteFlag(ValueSource.Coerced, value);
            }
        }
        internal bool IsLocal
        {
            get
            {
                return ReadFlag(ValueSource.Local);
            }
            private set
            {
                WriteFlag(ValueSource.Local, value);
            }
        }
        internal bool HasModifiers
        {
            get
            {
                return ReadFlag(ValueSource.Modified);
            }
            private set
            {
                WriteFlag(ValueSource.Modified, value);
            }
        }
        /// <summary>
        /// Starts with a null value and an Unknown source; the other constructors start from
        /// UnsetValue or a supplied value.
        /// </summary>
        internal EffectiveValueEntry(DependencyProperty property)
        {
            _propertyIndex = property.GlobalIndex;
            _value = null;
            _source = ValueSource.Unknown;
        }
        internal EffectiveValueEntry(DependencyProperty property, ValueSource valueSource)
        {
            this._propertyIndex = property.GlobalIndex;
            this._value = DependencyProperty.UnsetValue;
            this._source = valueSource;
        }

        internal EffectiveValueEntry(DependencyProperty property, ValueSource valueSource, object value)
        {
            this._propertyIndex = property.GlobalIndex;
            this._value = value;
            this._source = valueSource;
        }
        /// <summary>
        /// Unlike the expression and animation setters, this leaves the Local flag as it was, so
        /// coercing a value that was not local keeps LocalValue returning UnsetValue.
        /// </summary>
        internal void SetCoercedValue(Object value)
        {
            this.EnsureModifiedValue().CoercedValue = value;
            this.IsCoerced = true;
            this.HasModifiers = true;
        }
        /// <summary>
        /// Setting Local here makes LocalValue return the wrapper's BaseValue, not the expression
        /// result.
        /// </summary>
        internal void SetExpressionValue(Object value)
        {
            this.EnsureModifiedValue().ExpressionValue = value;
            this.IsExpression = true;
            this.IsLocal = true;
            this.HasModifiers = true;
        }
        internal void SetAnimatedValue(Object value)
        {
            this.EnsureModifiedValue().AnimatedValue = value;
            this.IsAnimated = true;
            this.IsLocal = true;
            this.HasModifiers = true;
        }
        /// <summary>
        /// Wraps at most once: later calls find the existing ModifiedValue and return it, so
        /// coerced, expression and animated results accumulate in the same object. A non-null plain
        /// value becomes BaseValue.
        /// </summary>
        private ModifiedValue EnsureModifiedValue()
        {
            ModifiedValue localModifiedValue = this._value as ModifiedValue;
            if (localModifiedValue == null)
            {
                if (this._value != null)
                {
                    localModifiedValue = new ModifiedValue(this._value);
                }
                else
                {
                    localModifiedValue = new ModifiedValue();
                }
                this._value = localModifiedValue;
            }

            return localModifiedValue;
        }
        /// <summary>
        /// Sets or clears only the bits in the mask; for example, clearing Modified from
        /// Local|Modified leaves Local.
        /// </summary>
        private void WriteFlag(ValueSource valueSource, bool value)
        {
            if (value)
            {
                this._source |= valueSource;
            }
            else
            {
                this._source &= ~valueSource;
            }
        }
        /// <summary>
        /// True if any bit of the mask is set in _source.
        /// </summary>
        private bool ReadFlag(ValueSource valueSource)
        {
            return ((this._source & valueSource) != 0);
        }
        /// <summary>
        /// Drops every flag except Local but leaves _value as it is. With Modified cleared,
        /// LocalValue then returns _value directly, even if it is still a ModifiedValue wrapper.
        /// </summary>
        internal void Clear()
        {
            this._source = ValueSource.Local;
        }
        /// <summary>
        /// A local ResourceReferenceExpression is resolved against d; any other local value,
        /// including UnsetValue, is returned as stored.
        /// </summary>
        internal Object ReadLocalValue(DependencyObject d, DependencyProperty p)
        {
            ResourceReferenceExpression rr = this.LocalValue as ResourceReferenceExpression;
            if (rr == null)
            {
                return this.LocalValue;
            }
            return rr.GetValue(d);
        }
    }
}
