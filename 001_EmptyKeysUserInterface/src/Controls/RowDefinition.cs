using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Defines row-specific properties that apply to grid elements.
    /// </summary>
    public class RowDefinition : DefinitionBase
    {
        static readonly Type typeOfThis; private static DependencyObjectType dependencyType; static RowDefinition() {
            typeOfThis = typeof (RowDefinition);
            // By default a row takes one star share of the remaining height. Changing Height,
            // MinHeight or MaxHeight asks the parent grid to measure again.
            HeightProperty = DependencyProperty.Register(nameof (Height), typeof (GridLength), typeOfThis, new FrameworkPropertyMetadata( new GridLength( 1.0f, GridUnitType.Star ), FrameworkPropertyMetadataOptions.AffectsParentMeasure));
			// The bounds are read through UserMinSize and UserMaxSize when the grid measures.
			MinHeightProperty = DependencyProperty.Register("MinHeight", typeof(float), typeOfThis, new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
			// Positive infinity means the row height has no upper bound.
			MaxHeightProperty = DependencyProperty.Register("MaxHeight", typeof(float), typeOfThis, new FrameworkPropertyMetadata(float.PositiveInfinity, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
        dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Gets or sets the height of the row.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public float MinHeight
        {
            get { return (float)GetValue(MinHeightProperty); }
            set { SetValue(MinHeightProperty, value); }
        }

        public float MaxHeight
        {
            get { return (float)GetValue(MaxHeightProperty); }
            set { SetValue(MaxHeightProperty, value); }
        }

        /// <summary>
        /// These overrides map the height properties onto the size members of DefinitionBase, which
        /// a column definition maps to its width properties.
        /// </summary>
        internal override float UserMinSize
        {
            get { return MinHeight; }
        }

        internal override float UserMaxSize
        {
            get { return MaxHeight; }
        }

        internal override GridLength UserSize
        {
            get { return Height; }
        }
        public static readonly DependencyProperty HeightProperty;
		public static readonly DependencyProperty MinHeightProperty;
		public static readonly DependencyProperty MaxHeightProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="RowDefinition"/> class.
        /// </summary>
        public RowDefinition()
        {
        }
    }
}
