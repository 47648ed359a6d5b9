/*
 * Keeps one target dependency property in step with one source value. Attach subscribes to the
 * target's changes, resolves the source (the binding's Source, else the target's DataContext) and
 * copies its value into the target's expression layer; Detach undoes all three. A DependencyObject
 * source with a matching dependency property is read and watched through PropertyValueChanged; any
 * other source is read through a reflected public property and watched only if it implements
 * INotifyPropertyChanged. The isUpdatingTarget flag keeps a two-way binding from writing a value
 * back to the source while it is pushing that value into the target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace EmptyKeys.UserInterface.Data
{
    /// <summary>
    /// A binding at work on one target property: it reads the source property, puts the value in
    /// the target's expression layer, follows source and DataContext changes, and for two-way
    /// bindings writes target changes back to the source.
    /// </summary>
    internal class BindingExpression
    {
        /// <summary>
        /// Cache for FindProperty, keyed by the source's runtime type and shared by every
        /// expression; entries are added on first lookup and never removed.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, DependencyProperty>> propertiesByType =
            new Dictionary<Type, Dictionary<string, DependencyProperty>>();

        private readonly DependencyObject target;
        private readonly DependencyProperty targetProperty;
        private readonly Binding binding;
        private readonly bool isTwoWay;
        private object source;
        /// <summary>
        /// When a source is attached, sourceProperty is tried first and sourceInfo is used only
        /// when it stays null; both are null with no source.
        /// </summary>
        private DependencyProperty sourceProperty;
        private PropertyInfo sourceInfo;
        private bool isUpdatingTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingExpression"/> class.
        /// </summary>
        internal BindingExpression(DependencyObject target, DependencyProperty targetProperty, Binding binding)
        {
            this.target = target;
            this.targetProperty = targetProperty;
            this.binding = binding;
            // Fixed at construction, so later changes to binding.Mode have no effect. For example,
            // Window.Left is registered with BindsTwoWayByDefault, so a Default binding on it
            // writes back to its source.
            this.isTwoWay = binding.Mode == BindingMode.TwoWay ||
                (binding.Mode == BindingMode.Default &&
                (targetProperty.DefaultMetadata.Options & FrameworkPropertyMetadataOptions.BindsTwoWayByDefault) != 0);
        }

        /// <summary>
        /// Starts following the source and sets the target's value.
        /// </summary>
        internal void Attach()
        {
            this.target.PropertyValueChanged += this.OnTargetPropertyValueChanged;
            // The DataContext is read once here; later DataContext changes are picked up in
            // OnTargetPropertyValueChanged.
            this.AttachSource(this.binding.Source ?? this.GetDataContext());
            this.UpdateTarget();
        }

        /// <summary>
        /// Stops following the source and drops the target's expression value.
        /// </summary>
        internal void Detach()
        {
            this.target.PropertyValueChanged -= this.OnTargetPropertyValueChanged;
            this.DetachSource();
            // With the expression value cleared, the target falls back to its other values.
            this.target.ClearExpressionValue(this.targetProperty);
        }

        /// <summary>
        /// Converts a value to the type of a property where the types differ in the plain cases:
        /// bool to Visibility (false is Collapsed) and numbers of another numeric type.
        /// </summary>
        internal static object ConvertValue(object value, Type type)
        {
            // Null and values already assignable to the type pass through unchanged.
            if (value == null || type.GetTypeInfo().IsAssignableFrom(value.GetType().GetTypeInfo()))
            {
                return value;
            }

            if (value is bool && type == typeof(Visibility))
            {
                // For example, true becomes Visible and false becomes Collapsed.
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }

            return DependencyProperty.ConvertNumber(value, type);
        }

        /// <summary>
        /// Finds the dependency property of the given name declared on the type or its base types.
        /// </summary>
        private static DependencyProperty FindProperty(Type type, string name)
        {
            Dictionary<string, DependencyProperty> properties;
            if (!propertiesByType.TryGetValue(type, out properties))
            {
                properties = new Dictionary<string, DependencyProperty>();
                // The walk starts at the derived type, so when a base type declares a property of
                // the same name, the ContainsKey check keeps the derived one.
                for (Type t = type; t != null; t = t.GetTypeInfo().BaseType)
                {
                    foreach (FieldInfo field in t.GetTypeInfo().DeclaredFields)
                    {
                        if (field.IsStatic && field.FieldType == typeof(DependencyProperty))
                        {
                            DependencyProperty property = field.GetValue(null) as DependencyProperty;
                            if (property != null && !properties.ContainsKey(property.Name))
                            {
                                properties.Add(property.Name, property);
                            }
                        }
                    }
                }

                // Types with no matching fields still get an empty entry, so later lookups skip
                // reflection.
                propertiesByType[type] = properties;
            }

            DependencyProperty result;
            // A missing name leaves result null, and AttachSource then falls back to a reflected
            // property.
            properties.TryGetValue(name, out result);
            return result;
        }

        private object GetDataContext()
        {
            UIElement element = this.target as UIElement;
            // A target that is not a UIElement has no DataContext, so without an explicit Source
            // it has no source at all.
            return element != null ? element.DataContext : null;
        }

        private void AttachSource(object newSource)
        {
            this.source = newSource;
            if (newSource == null)
            {
                return;
            }

            DependencyObject dependencyObject = newSource as DependencyObject;
            if (dependencyObject != null)
            {
                // A property given to the Binding constructor is used as is, without a name lookup
                // on the source's type.
                this.sourceProperty = this.binding.SourceProperty ?? FindProperty(newSource.GetType(), this.binding.PropertyName);
                if (this.sourceProperty != null)
                {
                    dependencyObject.PropertyValueChanged += this.OnSourcePropertyValueChanged;
                    return;
                }
            }

            // Reached for plain objects and for DependencyObjects with no matching dependency
            // property. Without INotifyPropertyChanged the value is read when attached and not
            // followed after that.
            this.sourceInfo = newSource.GetType().GetRuntimeProperty(this.binding.PropertyName);
            INotifyPropertyChanged notifier = newSource as INotifyPropertyChanged;
            if (this.sourceInfo != null && notifier != null)
            {
                notifier.PropertyChanged += this.OnSourcePropertyChanged;
            }
        }

        private void DetachSource()
        {
            // Unsubscribes from the same event AttachSource chose: a set sourceProperty means the
            // DependencyObject event was used.
            if (this.sourceProperty != null)
            {
                ((DependencyObject)this.source).PropertyValueChanged -= this.OnSourcePropertyValueChanged;
            }
            else if (this.sourceInfo != null && this.source is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)this.source).PropertyChanged -= this.OnSourcePropertyChanged;
            }

            // AttachSource does not reset the field it leaves unused, so all three are cleared
            // here before the next source is attached.
            this.source = null;
            this.sourceProperty = null;
            this.sourceInfo = null;
        }

        /// <summary>
        /// Puts the source value into the target's expression layer; a source or path that is
        /// missing leaves the target to its other values.
        /// </summary>
        internal void UpdateTarget()
        {
            // The try/finally clears the flag even if a getter or the write throws; otherwise
            // later two-way write-backs would stop.
            this.isUpdatingTarget = true;
            try
            {
                if (this.sourceProperty != null)
                {
                    object value = ((DependencyObject)this.source).GetValue(this.sourceProperty);
                    this.target.SetExpressionValue(this.targetProperty, ConvertValue(value, this.targetProperty.PropertyType));
                }
                else if (this.sourceInfo != null && this.sourceInfo.CanRead)
                {
                    object value = this.sourceInfo.GetValue(this.source);
                    this.target.SetExpressionValue(this.targetProperty, ConvertValue(value, this.targetProperty.PropertyType));
                }
                else
                {
                    // No source, no matching property, or an unreadable one: the target keeps its
                    // other values.
                    this.target.ClearExpressionValue(this.targetProperty);
                }
            }
            finally
            {
                this.isUpdatingTarget = false;
            }
        }

        /// <summary>
        /// Writes the target's value back to the source (two-way bindings).
        /// </summary>
        private void UpdateSource()
        {
            object value = this.target.GetValue(this.targetProperty);
            if (this.sourceProperty != null)
            {
                ((DependencyObject)this.source).SetValue(this.sourceProperty, ConvertValue(value, this.sourceProperty.PropertyType));
            }
            else if (this.sourceInfo != null && this.sourceInfo.CanWrite)
            {
                // A read-only CLR property leaves the source unchanged, with no error.
                this.sourceInfo.SetValue(this.source, ConvertValue(value, this.sourceInfo.PropertyType));
            }
        }

        private void OnTargetPropertyValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext change re-resolves the source unless Source is explicit, or the
            // binding itself targets DataContext and would otherwise take its own written value as
            // its new source.
            if (e.Property == UIElement.DataContextProperty && this.binding.Source == null &&
                this.targetProperty != UIElement.DataContextProperty)
            {
                this.DetachSource();
                this.AttachSource(this.GetDataContext());
                this.UpdateTarget();
            }
            else if (e.Property == this.targetProperty && this.isTwoWay && !this.isUpdatingTarget)
            {
                // Skipped while UpdateTarget runs, so a value that just came from the source is
                // not echoed back.
                this.UpdateSource();
            }
        }

        private void OnSourcePropertyValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The source raises this for each of its properties; only the bound one refreshes the
            // target.
            if (e.Property == this.sourceProperty)
            {
                this.UpdateTarget();
            }
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty name means all properties may have changed, so the target is
            // refreshed then too.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == this.sourceInfo.Name)
            {
                this.UpdateTarget();
            }
        }
    }
}
