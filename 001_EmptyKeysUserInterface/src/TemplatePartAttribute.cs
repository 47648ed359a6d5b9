using System;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Names an element a control expects in its template, and its type (metadata only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the part.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the part.
        /// </summary>
        public Type Type { get; set; }
    }
}
