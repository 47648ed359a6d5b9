using System;
using System.Linq;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Defines a control that has a header and content that can be expanded or collapsed.
    /// </summary>
    public class Expander : HeaderedContentControl
    {
        /// <summary>
        /// The type of this
        /// </summary>
        private static readonly System.Type typeOfThis = typeof(Expander);

        /// <summary>
        /// The dependency type
        /// </summary>
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// The border
        /// </summary>
        private Border border;

        /// <summary>
        /// The templated grid
        /// </summary>
        private Grid expanderGrid;

        /// <summary>
        /// The content definition
        /// </summary>
        private DefinitionBase contentDefinition;

        /// <summary>
        /// The control with expander content
        /// </summary>
        private UIElement expanderContent;

        /// <summary>
        /// Identifies the IsExpanded dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty
            = DependencyProperty.Register("IsExpanded", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure, new PropertyChangedCallback(OnIsExpandedChanged)));

        /// <summary>
        /// Identifies ExpandDirection dependency property
        /// </summary>
        public static readonly DependencyProperty ExpandDirectionProperty
            = DependencyProperty.Register("ExpandDirection", typeof(ExpandDirection), typeOfThis,
            new FrameworkPropertyMetadata(ExpandDirection.Down, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Called when the IsExpanded dependency property is changed.
        /// </summary>
        /// <param name="d">The dependency object where property was changed.</param>
        /// <param name="e">The event arguments.</param>
        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var expander = d as Expander;
            // The callback is registered only on Expander, so d is expected to be an Expander.
            expander.OnIsExpanded((bool)e.NewValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Expander"/> is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Gets or sets expand direction
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
            set { SetValue(ExpandDirectionProperty, value); }
        }

        /// <summary>
        /// Initializes the <see cref="Expander"/> class.
        /// </summary>
        static Expander()
        {
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Expander"/> class.
        /// </summary>
        public Expander()
            : base()
        {
        }

        /// <summary>
        /// Called when the control template is applied; finds the template parts and updates the expanded state.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (Template != null)
            {
                // The template may name PART_Content as either a row or a column. A row is looked
                // up first, then a column, so one template can support both vertical and
                // horizontal expansion.
                border = StyleHelper.FindNameInTemplateContent(this, "PART_Border", Template) as Border;
                expanderGrid = StyleHelper.FindNameInTemplateContent(this, "PART_ExpanderGrid", Template) as Grid;
                // A template without a Grid named PART_ExpanderGrid leaves contentDefinition null, and
                // CheckExpanded then does nothing.
                contentDefinition = expanderGrid?.RowDefinitions.FirstOrDefault(row => row.Name == "PART_Content");
                if (contentDefinition == null)
                {
                    contentDefinition = expanderGrid?.ColumnDefinitions.FirstOrDefault(column => column.Name == "PART_Content");
                }
                expanderContent = StyleHelper.FindNameInTemplateContent(this, "PART_ExpanderContent", Template);
                // The state is applied without taking focus, because this is applying the template
                // and not reacting to a user change.
                CheckExpanded(IsExpanded, false);
            }
        }

        /// <summary>
        /// Called when the IsExpanded dependency property is changed.
        /// </summary>
        /// <param name="isExpanded">new value of the property</param>
        private void OnIsExpanded(bool isExpanded)
        {
            CheckExpanded(isExpanded, true);
        }

        /// <summary>
        /// Shows or hides the content part and sets the grid alignment to match the current state
        /// and ExpandDirection. This does nothing until all four template parts are found, so
        /// changes made before the template is applied only take effect through OnApplyTemplate.
        /// </summary>
        private void CheckExpanded(bool isExpanded, bool setFocus)
        {
            if (expanderGrid != null && contentDefinition != null && expanderContent != null && border != null)
            {
                if (setFocus)
                {
                    Focus();
                }

                RowDefinition rowContent = contentDefinition as RowDefinition;
                ColumnDefinition colContent = contentDefinition as ColumnDefinition;

                if (isExpanded)
                {
                    if (rowContent != null)
                    {
                        // The star size lets the content row take all the height left over once
                        // the header is placed.
                        rowContent.Height = new GridLength(1, GridUnitType.Star);
                        expanderGrid.VerticalAlignment = VerticalAlignment.Stretch;
                    }
                    else
                    if (colContent != null)
                    {
                        colContent.Width = new GridLength(1, GridUnitType.Star);
                        expanderGrid.VerticalAlignment = VerticalAlignment.Stretch;
                        expanderGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
                    }

                    expanderContent.Visibility = Visibility.Visible;
                }
                else
                {
                    if (rowContent != null)
                    {
                        // A zero-height row collapses the content. The grid is then pinned to the
                        // edge where the header stays, which is the top when expanding Down and
                        // the bottom otherwise (Up).
                        rowContent.Height = new GridLength(0);
                        switch (this.ExpandDirection)
                        {
                            case Controls.ExpandDirection.Down:
                                expanderGrid.VerticalAlignment = VerticalAlignment.Top;
                                break;
                            default:
                                expanderGrid.VerticalAlignment = VerticalAlignment.Bottom;
                                break;
                        }
                    }
                    else
                    if (colContent != null)
                    {
                        // A zero-width column collapses the content. The grid is pinned to the
                        // right when expanding Left, so the header stays put; otherwise it is
                        // pinned to the left.
                        colContent.Width = new GridLength(0);
                        expanderGrid.VerticalAlignment = VerticalAlignment.Top;
                        switch (this.ExpandDirection)
                        {
                            case Controls.ExpandDirection.Left:
                                expanderGrid.HorizontalAlignment = HorizontalAlignment.Right;
                                break;
                            default:
                                expanderGrid.HorizontalAlignment = HorizontalAlignment.Left;
                                break;
                        }
                    }

                    expanderContent.Visibility = Visibility.Collapsed;
                }

                // Marks the border for redraw, because the size and alignment change the area it
                // covers.
                border.RenderDirty = true;
            }
        }
    }
}
