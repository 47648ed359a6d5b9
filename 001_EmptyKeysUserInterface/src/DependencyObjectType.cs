using System;
using System.Collections.Generic;
using System.Reflection;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// One object per CLR type, knowing the one of its base type; class handlers are found by it.
    /// </summary>
    public class DependencyObjectType
    {
        private static readonly Dictionary<Type, DependencyObjectType> types = new Dictionary<Type, DependencyObjectType>();

        private DependencyObjectType(Type systemType, DependencyObjectType baseType)
        {
            this.SystemType = systemType;
            this.BaseType = baseType;
        }

        /// <summary>
        /// Gets the CLR type.
        /// </summary>
        public Type SystemType { get; private set; }

        /// <summary>
        /// Gets the dependency object type of the base type, null for a root type.
        /// </summary>
        public DependencyObjectType BaseType { get; private set; }

        /// <summary>
        /// Returns the one dependency object type of a CLR type.
        /// </summary>
        /// <param name="systemType">The CLR type.</param>
        internal static DependencyObjectType FromSystemTypeInternal(Type systemType)
        {
            lock (types)
            {
                DependencyObjectType result;
                if (!types.TryGetValue(systemType, out result))
                {
                    Type baseType = systemType.GetTypeInfo().BaseType;
                    result = new DependencyObjectType(systemType, baseType == null ? null : FromSystemTypeInternal(baseType));
                    types[systemType] = result;
                }

                return result;
            }
        }
    }
}
