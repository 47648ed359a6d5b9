/*
 * Defines one grid column through three dependency properties: Width, MinWidth and MaxWidth.
 * DefinitionBase reads them through the UserSize, UserMinSize and UserMaxSize overrides, so the
 * shared sizing code sees plain column values. A change to any of the three re-measures the
 * parent.
 */
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface.Controls
{
	public class ColumnDefinition : DefinitionBase
	{
        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;
        public static readonly DependencyProperty WidthProperty;
        public static readonly DependencyProperty MinWidthProperty;
        public static readonly DependencyProperty MaxWidthProperty;
        public GridLength Width
		{
			get
			{
				return (GridLength)base.GetValue(ColumnDefinition.WidthProperty);
			}
			set
			{
				base.SetValue(ColumnDefinition.WidthProperty, value);
			}
		}
		public float MinWidth
		{
			get
			{
				return (float)base.GetValue(ColumnDefinition.MinWidthProperty);
			}
			set
			{
				base.SetValue(ColumnDefinition.MinWidthProperty, value);
			}
		}
		public float MaxWidth
		{
			get
			{
				return (float)base.GetValue(ColumnDefinition.MaxWidthProperty);
			}
			set
			{
				base.SetValue(ColumnDefinition.MaxWidthProperty, value);
			}
		}
		/// <summary>
		/// These three overrides map the base class's generic size queries onto this column's width
		/// properties. For example, UserMaxSize returns MaxWidth, which is infinity unless set.
		/// </summary>
		internal override float UserMinSize
		{
			get
			{
				return MinWidth;
			}
		}
		internal override float UserMaxSize
		{
			get
			{
				return MaxWidth;
			}
		}
		internal override GridLength UserSize
		{
			get
			{
				return Width;
			}
		}
		static ColumnDefinition()
		{
            typeOfThis = typeof(ColumnDefinition);
            // Default width is one star, so columns with no width set share leftover space
            // equally; a change of Width, MinWidth or MaxWidth re-measures the parent grid.
            WidthProperty = DependencyProperty.Register("Width", typeof(GridLength), typeOfThis, new FrameworkPropertyMetadata(new GridLength(1f, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));
			// A MinWidth of 0 and an infinite MaxWidth mean that, by default, neither bound limits
			// the column.
			MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(float), typeOfThis, new FrameworkPropertyMetadata(0f, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
			MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.PositiveInfinity, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }
	}
}
