/*
 * A ColumnDefinition collection tied to the parent element it is built with.
 */
namespace EmptyKeys.UserInterface.Controls
{
	public class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition>
	{
		public ColumnDefinitionCollection(UIElement parent) : base(parent)
		{
		}
	}
}
