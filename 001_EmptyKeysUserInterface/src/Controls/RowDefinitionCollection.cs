using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Row definition collection
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.DefinitionCollection&lt;EmptyKeys.UserInterface.Controls.RowDefinition&gt;" />
    public class RowDefinitionCollection : DefinitionCollection<RowDefinition>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowDefinitionCollection" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public RowDefinitionCollection(UIElement parent) : base(parent)
        {
        }
    }
}
