#pragma warning disable 1591 

namespace EmptyKeys.UserInterface.Controls
{
    using EmptyKeys.UserInterface.Core;
    using EmptyKeys.UserInterface.Renderers;
    using System;

    /// <summary>
    /// Base class for all UI controls
    /// </summary>
    /// <seealso cref="EmptyKeys.UserInterface.UIElement" />
    public class Control : UIElement
    {
        /// <summary>
        /// The type of this object
        /// </summary>
        private static readonly Type typeOfThis = typeof(Control);

        /// <summary>
        /// Indicates dependency type
        /// </summary>
        private static DependencyObjectType dependencyType; 

        /// <summary>
        /// Identifies the Background XAML attached property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Media.Brush), typeOfThis,
            new FrameworkPropertyMetadata(Media.Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender,
                 new PropertyChangedCallback(OnBrushChanged)));

        /// <summary>
        /// Called when brush has changed
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // An unchanged value skips the re-parenting work. When the old value is null the
            // callback always continues, even if the new value is also null.
            if (e.OldValue != null && e.OldValue.Equals(e.NewValue))
            {
                return;
            }

            Control control = d as Control;

            // Either value may be a resource reference, so both are resolved to actual brushes
            // before comparing parents and subscriptions.
            Media.Brush oldBrush = GetBrush(control, e.OldValue);
            Media.Brush newBrush = GetBrush(control, e.NewValue);

            control.BrushChanged(oldBrush, newBrush);
        }

        /// <summary>
        /// Gets the brush.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="brushValue">The value.</param>
        /// <returns>brush from the value</returns>
        private static Media.Brush GetBrush(Control control, object brushValue)
        {
            if (control == null)
            {
                return null;
            }

            Media.Brush brush = null;
            ResourceReferenceExpression rre = brushValue as ResourceReferenceExpression;
            if (rre != null)
            {
                // A resource reference is resolved against this control, so the brush found
                // depends on where the control sits in the resource scope.
                brush = rre.GetValue(control) as Media.Brush;
            }
            else
            {
                brush = brushValue as Media.Brush;
            }

            return brush;
        }

        /// <summary>
        /// Brushes the changed.
        /// </summary>
        /// <param name="oldBrush">The old brush.</param>
        /// <param name="newBrush">The new brush.</param>
        private void BrushChanged(Media.Brush oldBrush, Media.Brush newBrush)
        {
            if (oldBrush != null)
            {
                if (oldBrush.Parent == this)
                {
                    oldBrush.Parent = null;
                }

                // The change handler is detached even when another element now owns the brush, so
                // this control stops reacting to it.
                oldBrush.Changed -= brush_Changed;
            }

            // The shared Transparent brush is never parented to or watched by any control, because
            // many controls use it at once.
            if (newBrush != null && newBrush != Media.Brushes.Transparent)
            {
                newBrush.Parent = this;

                // Frozen brushes cannot change, so subscribing to them would only keep a needless
                // reference.
                if (!newBrush.IsFrozen)
                {
                    newBrush.Changed += brush_Changed;
                }
            }

            this.RenderDirty = true;
        }

        /// <summary>
        /// Called when [brush changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="property">Changed property</param>
        private void brush_Changed(object sender, DependencyProperty property)
        {
            // An opacity change on a brush does not mark this control for redraw.
            if (property == Media.Brush.OpacityProperty)
            {
                return;
            }

            this.RenderDirty = true;
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        public Media.Brush Background
        {
            get { return (Media.Brush)GetValue(Control.BackgroundProperty); }
            set { SetValue(Control.BackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the BorderBrush XAML attached property.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush", typeof(Media.Brush), typeOfThis,
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender,
                 new PropertyChangedCallback(OnBrushChanged)));

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        /// <value>
        /// The border brush.
        /// </value>
        public Media.Brush BorderBrush
        {
            get { return (Media.Brush)GetValue(Control.BorderBrushProperty); }
            set { SetValue(Control.BorderBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the BorderThickness XAML attached property.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty =
                DependencyProperty.Register("BorderThickness", typeof(Thickness), typeOfThis,
                new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnBorderThicknessChanged));

        /// <summary>
        /// Called when [border thickness changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnBorderThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Control control = d as Control;
            control.BorderThicknessChanged();
        }

        /// <summary>
        /// Borders the thickness changed.
        /// </summary>
        private void BorderThicknessChanged()
        {
            // Measure invalidation comes from the AffectsMeasure metadata. Here the control is
            // also marked for redraw so the border repaints.
            RenderDirty = true;
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        /// <value>
        /// The border thickness.
        /// </value>
        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(Control.BorderThicknessProperty); }
            set { SetValue(Control.BorderThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the Foreground XAML attached property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Media.Brush), typeOfThis,
            new FrameworkPropertyMetadata(Media.Brushes.White, FrameworkPropertyMetadataOptions.Inherits,
                 new PropertyChangedCallback(OnBrushChanged)));

        /// <summary>
        /// Gets or sets the foreground.
        /// </summary>
        /// <value>
        /// The foreground.
        /// </value>
        public Media.Brush Foreground
        {
            get { return (Media.Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Identifies Font XAML attached property
        /// </summary>
        public static readonly DependencyProperty FontProperty =
            DependencyProperty.Register("Font", typeof(Media.FontBase), typeOfThis,
               new FrameworkPropertyMetadata(FontManager.DefaultFont, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public Media.FontBase Font
        {
            get { return (Media.FontBase)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        /// <summary>
        /// Identifies FontFamily XAML attached property
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
           DependencyProperty.Register("FontFamily", typeof(Media.FontFamily), typeof(Control),
              new FrameworkPropertyMetadata(FontManager.DefaultFontFamily, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnFontDetailsChanged)));

        /// <summary>
        /// Gets or sets font family
        /// </summary>
        public Media.FontFamily FontFamily
        {
            get { return (Media.FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Identifies FontSize XAML attached property
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
           DependencyProperty.Register("FontSize", typeof(float), typeof(Control),
              new FrameworkPropertyMetadata(FontManager.DefaultFontSize, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnFontDetailsChanged)));

        /// <summary>
        /// Identifies FontStyle XAML attached property
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.Register("FontStyle", typeof(Media.FontStyle), typeOfThis,
               new FrameworkPropertyMetadata(Media.FontStyle.Regular, FrameworkPropertyMetadataOptions.Inherits, new PropertyChangedCallback(OnFontDetailsChanged)));

        /// <summary>
        /// Called when font details have changed
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnFontDetailsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Control control = d as Control;
            // Changing family, size or style discards the current font. MeasureOverride builds a
            // new one from the three values the next time it runs with a visual tree.
            control.Font = null;
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>
        /// The size of the font.
        /// </value>
        public float FontSize
        {
            get { return (float)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        /// <value>
        /// The font style.
        /// </value>
        public Media.FontStyle FontStyle
        {
            get { return (Media.FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the Padding XAML attached property.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeOfThis,
                 new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>
        /// The padding.
        /// </value>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Identifies the TabIndex XAML attached property
        /// </summary>
        public static readonly DependencyProperty TabIndexProperty =
            DependencyProperty.Register("TabIndex", typeof(int), typeOfThis,
                 new FrameworkPropertyMetadata(int.MaxValue, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gets or sets the tabindex.
        /// </summary>
        /// <value>
        /// The tabindex.
        /// </value>
        public int TabIndex
        {
            get { return (int)GetValue(TabIndexProperty); }
            set { SetValue(TabIndexProperty, value); }
        }

        /// <summary>
        /// Identifies the IsTabIndex XAML attached property
        /// </summary>
        public static readonly DependencyProperty IsTabStopProperty =
            DependencyProperty.Register("IsTabStop", typeof(bool), typeOfThis,
                 new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether [is tab stop].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is tab stop]; otherwise, <c>false</c>.
        /// </value>
        public bool IsTabStop
        {
            get { return (bool)GetValue(IsTabStopProperty); }
            set { SetValue(IsTabStopProperty, value); }
        }

        /// <summary>
        /// Identifies the Template XAML attached property.
        /// </summary>
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register("Template", typeof(ControlTemplate), typeOfThis,
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, new PropertyChangedCallback(OnTemplateChanged)));

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        public ControlTemplate Template
        {
            get { return (ControlTemplate)GetValue(TemplateProperty); }
            set { SetValue(TemplateProperty, value); }
        }

        /// <summary>
        /// Called when [template changed].
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnTemplateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            UIElement elem = dependencyObject as UIElement;
            // Both values go through the same resource-reference resolution as brushes. A value
            // that is neither a reference nor a template is treated as no template.
            ControlTemplate oldTemplate = GetTemplate(elem, e.OldValue);
            ControlTemplate newTemplate = GetTemplate(elem, e.NewValue);

            // Work on the old template runs only when there was one. Its triggers are swapped for
            // the new template's, and its cache for this element is cleared before the old tree is
            // detached.
            if (oldTemplate != null)
            {
                StyleHelper.UpdateTemplate(elem, oldTemplate, newTemplate);
                oldTemplate.ClearTemplateCache(elem);
            }

            //release parent from old visual tree
            Control control = elem as Control;
            if (control != null)
            {
                // The parent cache is cleared before Parent is nulled, so lookups stop resolving
                // through the old tree. Nulling VisualTree is what lets ApplyTemplate build a
                // fresh one below.
                if (control.VisualTree != null)
                {
                    Media.VisualTreeHelper.Instance.ClearParentCache(control.VisualTree);
                    control.VisualTree.Parent = null;
                    control.VisualTree = null;
                }
            }

            if (newTemplate != null)
            {
                // Triggers are updated after ApplyTemplate, so they act on the newly created
                // visual tree.
                elem.ApplyTemplate();
                StyleHelper.UpdateTriggers(elem, newTemplate.Triggers);
            }
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <param name="templateValue">The template value.</param>
        /// <returns>template form value</returns>
        private static ControlTemplate GetTemplate(UIElement elem, object templateValue)
        {
            if (elem == null)
            {
                return null;
            }

            ControlTemplate ct = null;
            ResourceReferenceExpression rre = templateValue as ResourceReferenceExpression;
            if (rre != null)
            {
                ct = rre.GetValue(elem) as ControlTemplate;
            }
            else
            {
                ct = templateValue as ControlTemplate;
            }

            return ct;
        }

        /// <summary>
        /// Identifies HorizontalContentAlignment XAML attached property
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeOfThis,
                  new FrameworkPropertyMetadata(HorizontalAlignment.Left, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gets or sets the horizontal content alignment.
        /// </summary>
        /// <value>
        /// The horizontal content alignment.
        /// </value>
        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies VerticalContentAlignment XAMLattached property
        /// </summary>
        public static readonly DependencyProperty VerticalContentAlignmentProperty =
            DependencyProperty.Register("VerticalContentAlignment", typeof(VerticalAlignment), typeOfThis,
                  new FrameworkPropertyMetadata(VerticalAlignment.Top, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gets or sets the vertical content alignment.
        /// </summary>
        /// <value>
        /// The vertical content alignment.
        /// </value>
        public VerticalAlignment VerticalContentAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies PreviewMouseDoubleClick XAML attached event
        /// </summary>
        public static readonly RoutedEvent PreviewMouseDoubleClickEvent =
            EventManager.RegisterRoutedEvent("PreviewMouseDoubleClick", RoutingStrategy.Direct,
                typeof(Input.MouseButtonEventHandler), typeof(Control));

        /// <summary>
        /// Adds or removes PreviewMouseDoubleClick XAML attached event handler
        /// </summary>
        public event Input.MouseButtonEventHandler PreviewMouseDoubleClick
        {
            add { AddHandler(PreviewMouseDoubleClickEvent, value); }
            remove { RemoveHandler(PreviewMouseDoubleClickEvent, value); }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever an unhandled <see cref="M:System.Windows.Controls.Control.PreviewMouseDoubleClick"/>
        /// attached event reaches an element in its route that is derived from this class. Implement
        /// this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The MouseButtonEventArgs that contains the event data.</param>
        protected virtual void OnPreviewMouseDoubleClick(Input.MouseButtonEventArgs e)
        {
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Identifies MouseDoubleClick XAML attached event
        /// </summary>
        public static readonly RoutedEvent MouseDoubleClickEvent =
            EventManager.RegisterRoutedEvent("MouseDoubleClick", RoutingStrategy.Direct,
                typeof(Input.MouseButtonEventHandler), typeOfThis);

        /// <summary>
        /// Adds or removes MouseDoubleClick XAML attached event handler
        /// </summary>
        public event Input.MouseButtonEventHandler MouseDoubleClick
        {
            add { AddHandler(MouseDoubleClickEvent, value); }
            remove { RemoveHandler(MouseDoubleClickEvent, value); }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever an unhandled <see cref="M:System.Windows.Controls.Control.MouseDoubleClick"/>
        /// attached event reaches an element in its route that is derived from this class. Implement
        /// this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The MouseButtonEventArgs that contains the event data.</param>
        protected virtual void OnMouseDoubleClick(Input.MouseButtonEventArgs e)
        {
            this.RaiseEvent(e);
        }
     
        /// <summary>
        /// Gets or sets the visual tree.
        /// </summary>
        /// <value>The visual tree.</value>
        internal UIElement VisualTree { get; set; }

        /// <summary>
        /// Initializes static members of the <see cref="Control"/> class.
        /// </summary>
        static Control()
        {
            // Double-click detection hangs off both the preview and the bubbling mouse-down, so
            // every Control gets both kinds of double-click event without per-instance wiring.
            Control.dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
            EventManager.RegisterClassHandler(typeOfThis, Control.PreviewMouseDownEvent,
                new Input.MouseButtonEventHandler(Control.ProcessDoubleClick));
            EventManager.RegisterClassHandler(typeOfThis, Control.MouseDownEvent,
                new Input.MouseButtonEventHandler(Control.ProcessDoubleClick));
        }

        /// <summary>
        /// Processes the double click events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EmptyKeys.UserInterface.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private static void ProcessDoubleClick(object sender, Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                Control control = sender as Control;
                // Each pair of clicks in the count raises one double-click. A count of 2 or 3
                // gives one event, and a count of 4 or 5 gives two. A count of 1 gives none,
                // because of the check above.
                int doubleClickCount = e.ClickCount / 2;
                for (int i = 0; i < doubleClickCount; i++)
                {
                    // Each raised event gets fresh arguments carrying the current mouse state and
                    // the original timestamp and source. Marking one handled therefore does not
                    // mark the incoming mouse-down directly.
                    Input.MouseButtonEventArgs doubleClickArgs = new Input.MouseButtonEventArgs(e.ChangedButton, Engine.Instance.InputDevice.MouseState, e.Timestamp, e.RoutedEvent, e.Source);
                    // Every synthesized event reports exactly two clicks, whatever the incoming
                    // count was.
                    doubleClickArgs.ClickCount = 2;
                    // A preview mouse-down maps to the preview double-click. Any other routed
                    // event reaching this handler (the class handlers cover only the two
                    // mouse-down events) maps to the plain double-click.
                    if (e.RoutedEvent == Control.PreviewMouseDownEvent)
                    {
                        doubleClickArgs.RoutedEvent = Control.PreviewMouseDoubleClickEvent;
                        control.OnPreviewMouseDoubleClick(doubleClickArgs);
                    }
                    else
                    {
                        doubleClickArgs.RoutedEvent = Control.MouseDoubleClickEvent;
                        control.OnMouseDoubleClick(doubleClickArgs);
                    }

                    // If any synthesized double-click is handled, the original mouse-down becomes
                    // handled too. This code never clears an existing Handled flag.
                    if (doubleClickArgs.Handled)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Performs hit testing against visual tree
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="isParentMouseOver">if set to <c>true</c> [is parent mouse over].</param>
        /// <returns>
        /// Provides hit testing outcome
        /// </returns>
        internal override UIElement HitTest(PointF point, bool isParentMouseOver)
        {
            // Optimize performance - remove controls that are invisible from hit testing
            if (!this.IsHitTestVisible || this.Visibility != Visibility.Visible)
            {
                // An invisible or non-hit-testable control reports nothing, and its visual tree is
                // not tested either.
                this.IsMouseOver = false;
                return null;
            }

            // is the point over this?
            if (isParentMouseOver && this.Contains(point, this.DeviceRenderSize))
            {
                this.IsMouseOver = true;
            }
            else
            {
                this.IsMouseOver = false;
            }

            bool mouseOver = this.IsMouseOver;

            UIElement result = null;

            // Optimization - if control does not have Background brush than it does not receive mouse events
            if (this.VisualTree != null)
            {
                // The template tree is tested with this control's result, so its elements inherit
                // the same parent-over rule.
                result = this.VisualTree.HitTest(point, mouseOver);
            }

            if (mouseOver && result == null)
            {
                result = this;
                // A null Background makes the control itself ignore the pointer, though elements
                // of its tree can still be hit. The default Transparent brush is not null, so by
                // default the control is hit.
                if (this.Background == null)
                {
                    result = null;
                    this.IsMouseOver = mouseOver = false;
                }
            }

            // if point does not belong to element, return null.
            if (!mouseOver)
            {
                // When the point is not over this control, null is returned even if the tree
                // produced a result.
                return null;
            }

            return result;
        }

        /// <summary>
        /// Invoked when an unhandled  is raised from within the element.
        /// Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="availableSize">The available size that parent can give to the child.</param>
        /// <returns>
        /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // This is base implementation
            if (this.VisualTree != null)
            {
                if (this.Font == null)
                {
                    // The font is created lazily here and only when a visual tree exists. Controls
                    // without a template keep a null Font after a font detail changes.
                    this.Font = FontManager.Instance.GetFont(this.FontFamily.Source, this.FontSize, this.FontStyle);
                }

                this.VisualTree.Measure(availableSize);

                // return actual visual tree size
                return this.VisualTree.DesiredSize;
            }
            else
            {
                return new Size();
            }
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        internal override bool ApplyTemplateCore()
        {
            // apply template
            if (this.VisualTree == null)
            {
                if (this.Template == null)
                {
                    // With no explicit template, an implicit style keyed by the control's runtime
                    // type is looked up. Setting it may supply a Template, and through the
                    // template callback may already build the tree.
                    Style style = this.FindResource(this.GetType()) as Style;
                    if (style != null)
                    {
                        this.Style = style;
                    }
                }

                // VisualTree is checked again because assigning the style above can already have
                // created the tree. Skipping this check could build the tree twice.
                if (this.VisualTree == null && this.Template != null)
                {
                    this.VisualTree = this.Template.CreateVisualTree(this);

                    EventTrigger.ProcessTriggers(this, this.Template);
                    // True is returned only when this call built a new visual tree. An existing
                    // tree, or no template at all, gives false.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a control
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this control should use to arrange itself and its children</param>
        /// <returns>
        /// The actual size that this control use for all  content
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // This is base implementation
            if (this.VisualTree != null)
            {
                // Only the size of visualOffset is replaced here, so whatever position it already
                // holds is passed on to the visual tree.
                this.visualOffset.Size = finalSize;
                this.VisualTree.Arrange(visualOffset);
            }

            // The full final size is reported, whatever the tree used.
            return finalSize;
        }

        /// <summary>
        /// Draws the specified spriterenderer.
        /// </summary>
        /// <param name="spriterenderer">The spriterenderer.</param>
        /// <param name="elapsedGameTime">The elapsed time between frames.</param>
        /// <param name="opacity">The opacity from parent element.</param>
        protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
        {
            if (this.VisualTree != null)
            {
                Media.EffectBase effect = null;
                Media.Effects.Effect e = Effect;
                if (e != null)
                {
                    // Effect parameters are refreshed every frame before the instance is taken.
                    e.UpdateEffectParameters();
                    effect = e.EffectInstance;
                }

                // The current batch is ended without restoring state, then restarted with the
                // effect, so the effect applies only to this control's tree.
                if (effect != null)
                {
                    spriterenderer.End(false);
                    spriterenderer.Begin(effect);
                }

                // draw visual children
                this.VisualTree.Draw(spriterenderer, elapsedGameTime, opacity * Opacity);

                if (effect != null)
                {
                    // rollback effect
                    spriterenderer.End(true);
                    spriterenderer.Begin();
                }
            }
        }

        /// <summary>
        /// This virtual method is called when property is changed
        /// </summary>
        /// <param name="property">Changed property</param>
        protected override void OnPropertyChanged(DependencyProperty property)
        {
            base.OnPropertyChanged(property);

            ControlTemplate currentTemplate = this.Template;
            // A Template change is left out, since OnTemplateChanged already updates the triggers.
            // Any other property change re-evaluates the current template's triggers.
            if (property != Control.TemplateProperty && currentTemplate != null)
            {
                // check triggers
                StyleHelper.ProcessTriggers(this, property, currentTemplate.Triggers);
            }
        }

        /// <summary>
        /// Called when IsEnabled properties changed its value. For propagating the value on all childs
        /// </summary>
        protected override void InvalidateIsEnabledOnChildren()
        {
            base.InvalidateIsEnabledOnChildren();

            if (this.VisualTree != null)
            {
                // re-evaluate child properties
                this.VisualTree.CoerceValue(IsEnabledProperty);
            }
        }
    }
}
