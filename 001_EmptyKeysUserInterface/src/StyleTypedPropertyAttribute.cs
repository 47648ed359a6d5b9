using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Tells which style property of a control styles which type of element (metadata only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class StyleTypedPropertyAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the style property.
        /// </summary>
        public string Property { get; set; }

        /// <summary>
        /// Gets or sets the type the style is meant for.
        /// </summary>
        public Type StyleTargetType { get; set; }
    }
}
