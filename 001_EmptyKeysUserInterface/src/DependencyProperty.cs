using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// The key of a property stored in dependency objects: its name, type, owners and metadata.
    /// </summary>
    public sealed class DependencyProperty
    {
        /// <summary>
        /// Stands for "no value": read where no local value is set, or set to clear one.
        /// </summary>
        public static readonly object UnsetValue = new object();

        private static readonly List<DependencyProperty> inheritingProperties = new List<DependencyProperty>();

        private static int globalIndexCount;

        private readonly List<Type> ownerTypes = new List<Type>();

        private DependencyProperty(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata, bool isAttached)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.OwnerType = ownerType;
            this.IsAttached = isAttached;
            this.ownerTypes.Add(ownerType);
            this.DefaultMetadata = metadata ?? new FrameworkPropertyMetadata(null);
            this.DefaultMetadata.DefaultValue = this.ConvertValue(this.DefaultMetadata.DefaultValue);
            if (this.DefaultMetadata.DefaultValue == null && propertyType.GetTypeInfo().IsValueType)
            {
                this.DefaultMetadata.DefaultValue = Activator.CreateInstance(propertyType);
            }

            this.GlobalIndex = Interlocked.Increment(ref globalIndexCount);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the type of the values.
        /// </summary>
        public Type PropertyType { get; private set; }

        /// <summary>
        /// Gets the type that registered the property.
        /// </summary>
        public Type OwnerType { get; private set; }

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        public FrameworkPropertyMetadata DefaultMetadata { get; private set; }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue
        {
            get { return this.DefaultMetadata.DefaultValue; }
        }

        internal int GlobalIndex { get; private set; }

        internal bool IsAttached { get; private set; }

        /// <summary>
        /// Gets the properties whose values inherit down the element tree.
        /// </summary>
        internal static List<DependencyProperty> InheritingProperties
        {
            get { return inheritingProperties; }
        }

        /// <summary>
        /// Registers a property of the owner type.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return Create(name, propertyType, ownerType, metadata, false);
        }

        /// <summary>
        /// Registers a property that any object may hold.
        /// </summary>
        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            return Create(name, propertyType, ownerType, metadata, true);
        }

        /// <summary>
        /// Makes another type an owner of this property, so its callbacks run on that type too.
        /// </summary>
        /// <param name="ownerType">The new owner type.</param>
        /// <returns>This property.</returns>
        public DependencyProperty AddOwner(Type ownerType)
        {
            lock (this.ownerTypes)
            {
                if (!this.ownerTypes.Contains(ownerType))
                {
                    this.ownerTypes.Add(ownerType);
                }
            }

            return this;
        }

        /// <summary>
        /// Returns the name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Tells whether the callbacks of this property apply to the object: it is of an owner type,
        /// or the property is attached.
        /// </summary>
        internal bool AppliesTo(DependencyObject d)
        {
            if (this.IsAttached)
            {
                return true;
            }

            TypeInfo type = d.GetType().GetTypeInfo();
            lock (this.ownerTypes)
            {
                for (int i = 0; i < this.ownerTypes.Count; i++)
                {
                    if (this.ownerTypes[i].GetTypeInfo().IsAssignableFrom(type))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a number of another numeric type to the property type; other values pass unchanged.
        /// </summary>
        internal object ConvertValue(object value)
        {
            return value == UnsetValue ? value : ConvertNumber(value, this.PropertyType);
        }

        /// <summary>
        /// Converts a number of another numeric type to the given type; other values pass unchanged.
        /// </summary>
        internal static object ConvertNumber(object value, Type type)
        {
            if (value == null || value.GetType() == type)
            {
                return value;
            }

            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value is IConvertible && target.GetTypeInfo().IsPrimitive && value.GetType().GetTypeInfo().IsPrimitive)
            {
                return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }

            return value;
        }

        private static DependencyProperty Create(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata, bool isAttached)
        {
            DependencyProperty property = new DependencyProperty(name, propertyType, ownerType, metadata, isAttached);
            if (property.DefaultMetadata.Inherits)
            {
                lock (inheritingProperties)
                {
                    inheritingProperties.Add(property);
                }
            }

            return property;
        }
    }
}
