using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Panel that places its children in the cells of rows and columns. A row or column is sized in
    /// pixels, by its content (Auto) or by a weighted share of the space left (Star), within its
    /// minimum and maximum.
    /// </summary>
    public class Grid : Panel
    {
        private static readonly Type typeOfThis = typeof(Grid);

        /// <summary>The attached column index of a child.</summary>
        public static readonly DependencyProperty ColumnProperty;

        /// <summary>The attached row index of a child.</summary>
        public static readonly DependencyProperty RowProperty;

        private readonly List<DefinitionBase> implicitColumn = new List<DefinitionBase>();
        private readonly List<DefinitionBase> implicitRow = new List<DefinitionBase>();

        static Grid()
        {
            ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeOfThis,
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeOfThis,
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Grid"/> class.
        /// </summary>
        public Grid()
        {
            this.ColumnDefinitions = new ColumnDefinitionCollection(this);
            this.RowDefinitions = new RowDefinitionCollection(this);
        }

        /// <summary>
        /// Gets the column definitions. With none, the grid has one star column.
        /// </summary>
        public ColumnDefinitionCollection ColumnDefinitions { get; private set; }

        /// <summary>
        /// Gets the row definitions. With none, the grid has one star row.
        /// </summary>
        public RowDefinitionCollection RowDefinitions { get; private set; }

        /// <summary>
        /// Gets the column of an element.
        /// </summary>
        public static int GetColumn(UIElement element)
        {
            return (int)element.GetValue(ColumnProperty);
        }

        /// <summary>
        /// Sets the column of an element.
        /// </summary>
        public static void SetColumn(UIElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }

        /// <summary>
        /// Gets the row of an element.
        /// </summary>
        public static int GetRow(UIElement element)
        {
            return (int)element.GetValue(RowProperty);
        }

        /// <summary>
        /// Sets the row of an element.
        /// </summary>
        public static void SetRow(UIElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        /// <summary>
        /// Measures the children in their cells. Pixel and Auto cells are measured first; Star
        /// cells get their share of what is left. The desired size is the sum of the definitions'
        /// sizes, with Star definitions sized by their content.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <returns>The desired size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            IList<DefinitionBase> columns = this.GetDefinitions(this.ColumnDefinitions, this.implicitColumn);
            IList<DefinitionBase> rows = this.GetDefinitions(this.RowDefinitions, this.implicitRow);
            ResetSizes(columns);
            ResetSizes(rows);

            // Cells without a star on either axis first, so the auto sizes are known before the
            // star shares are worked out.
            this.MeasureChildren(columns, rows, false, null, null);
            float[] columnShares = GetStarSizes(columns, availableSize.Width);
            float[] rowShares = GetStarSizes(rows, availableSize.Height);
            this.MeasureChildren(columns, rows, true, columnShares, rowShares);

            return new Size(Sum(columns), Sum(rows));
        }

        /// <summary>
        /// Gives Pixel and Auto definitions their sizes, shares the rest of the final size among
        /// the Star definitions by weight, and arranges each child in its cell.
        /// </summary>
        /// <param name="finalSize">The final size.</param>
        /// <returns>The final size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            IList<DefinitionBase> columns = this.GetDefinitions(this.ColumnDefinitions, this.implicitColumn);
            IList<DefinitionBase> rows = this.GetDefinitions(this.RowDefinitions, this.implicitRow);
            SetFinalSizes(columns, finalSize.Width);
            SetFinalSizes(rows, finalSize.Height);

            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child != null)
                {
                    DefinitionBase column = columns[GetIndex(GetColumn(child), columns.Count)];
                    DefinitionBase row = rows[GetIndex(GetRow(child), rows.Count)];
                    child.Arrange(new Rect(column.Offset, row.Offset, column.ActualSize, row.ActualSize));
                }
            }

            return finalSize;
        }

        private IList<DefinitionBase> GetDefinitions<T>(DefinitionCollection<T> definitions, List<DefinitionBase> implicitDefinition)
            where T : DefinitionBase, new()
        {
            if (definitions.Count == 0)
            {
                if (implicitDefinition.Count == 0)
                {
                    implicitDefinition.Add(new T());
                }

                return implicitDefinition;
            }

            return new List<DefinitionBase>(definitions);
        }

        private void MeasureChildren(IList<DefinitionBase> columns, IList<DefinitionBase> rows, bool starCells, float[] columnShares, float[] rowShares)
        {
            for (int i = 0; i < this.Children.Count; i++)
            {
                UIElement child = this.Children[i];
                if (child == null)
                {
                    continue;
                }

                int columnIndex = GetIndex(GetColumn(child), columns.Count);
                int rowIndex = GetIndex(GetRow(child), rows.Count);
                DefinitionBase column = columns[columnIndex];
                DefinitionBase row = rows[rowIndex];
                bool isStarCell = column.UserSize.GridUnitType == GridUnitType.Star || row.UserSize.GridUnitType == GridUnitType.Star;
                if (isStarCell != starCells)
                {
                    continue;
                }

                child.Measure(new Size(
                    GetConstraint(column, columnShares, columnIndex),
                    GetConstraint(row, rowShares, rowIndex)));
                Grow(column, child.DesiredSize.Width);
                Grow(row, child.DesiredSize.Height);
            }
        }

        private static float GetConstraint(DefinitionBase definition, float[] starShares, int index)
        {
            switch (definition.UserSize.GridUnitType)
            {
                case GridUnitType.Pixel:
                    return definition.ActualSize;
                case GridUnitType.Star:
                    return starShares[index];
                default:
                    return float.PositiveInfinity;
            }
        }

        private static void Grow(DefinitionBase definition, float contentSize)
        {
            // Pixel sizes are fixed; Auto and Star take the largest content, within the bounds.
            if (definition.UserSize.GridUnitType != GridUnitType.Pixel)
            {
                definition.ActualSize = Clamp(Math.Max(definition.ActualSize, contentSize), definition);
            }
        }

        private static void ResetSizes(IList<DefinitionBase> definitions)
        {
            foreach (DefinitionBase definition in definitions)
            {
                float size = definition.UserSize.GridUnitType == GridUnitType.Pixel ? definition.UserSize.Value : 0;
                definition.ActualSize = Clamp(size, definition);
            }
        }

        /// <summary>
        /// Shares the space the non-star definitions leave among the star definitions; entries of
        /// other definitions stay 0. An unbounded total gives every star definition infinity.
        /// </summary>
        private static float[] GetStarSizes(IList<DefinitionBase> definitions, float total)
        {
            var sizes = new float[definitions.Count];
            var stars = new List<int>();
            float remaining = total;
            for (int i = 0; i < definitions.Count; i++)
            {
                if (definitions[i].UserSize.GridUnitType == GridUnitType.Star)
                {
                    stars.Add(i);
                    sizes[i] = float.PositiveInfinity;
                }
                else
                {
                    remaining -= definitions[i].ActualSize;
                }
            }

            if (float.IsInfinity(total))
            {
                return sizes;
            }

            // A share that breaks a definition's bounds is fixed at the bound, and the rest is
            // shared again among the others.
            remaining = Math.Max(0, remaining);
            bool clamped = true;
            while (clamped && stars.Count > 0)
            {
                clamped = false;
                float weights = 0;
                foreach (int i in stars)
                {
                    weights += definitions[i].UserSize.Value;
                }

                foreach (int i in stars)
                {
                    DefinitionBase definition = definitions[i];
                    float share = weights > 0 ? remaining * definition.UserSize.Value / weights : 0;
                    sizes[i] = Clamp(share, definition);
                    if (sizes[i] != share)
                    {
                        remaining = Math.Max(0, remaining - sizes[i]);
                        stars.Remove(i);
                        clamped = true;
                        break;
                    }
                }
            }

            return sizes;
        }

        private static void SetFinalSizes(IList<DefinitionBase> definitions, float total)
        {
            float[] starSizes = GetStarSizes(definitions, total);
            float offset = 0;
            for (int i = 0; i < definitions.Count; i++)
            {
                DefinitionBase definition = definitions[i];
                if (definition.UserSize.GridUnitType == GridUnitType.Star)
                {
                    definition.ActualSize = float.IsInfinity(starSizes[i]) ? definition.ActualSize : starSizes[i];
                }

                definition.Offset = offset;
                offset += definition.ActualSize;
            }
        }

        private static float Clamp(float size, DefinitionBase definition)
        {
            return Math.Max(definition.UserMinSize, Math.Min(definition.UserMaxSize, size));
        }

        private static int GetIndex(int index, int count)
        {
            return Math.Max(0, Math.Min(index, count - 1));
        }

        private static float Sum(IList<DefinitionBase> definitions)
        {
            float sum = 0;
            foreach (DefinitionBase definition in definitions)
            {
                sum += definition.ActualSize;
            }

            return sum;
        }
    }
}
