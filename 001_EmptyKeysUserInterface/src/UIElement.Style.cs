using System.Collections.Generic;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Styles and triggers of an element.
    /// </summary>
    public partial class UIElement
    {
        /// <summary>
        /// The style property. Setting a style gives its setter values to the properties that have
        /// no local or bound value and attaches its triggers.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(UIElement),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnStyleChanged));

        private List<TriggerBase> triggers;

        private List<Setter> appliedSetters;

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        public Style Style
        {
            get { return (Style)this.GetValue(StyleProperty); }
            set { this.SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets the element's own triggers (attached by EventTrigger.ProcessTriggers(host), never cloned).
        /// </summary>
        public List<TriggerBase> Triggers
        {
            get
            {
                if (this.triggers == null)
                {
                    this.triggers = new List<TriggerBase>();
                }

                return this.triggers;
            }
        }

        private static void OnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            Style oldStyle = e.OldValue as Style;
            if (oldStyle != null)
            {
                element.RemoveStyle(oldStyle);
            }

            Style newStyle = e.NewValue as Style;
            if (newStyle != null)
            {
                element.ApplyStyle(newStyle);
            }
        }

        private void ApplyStyle(Style style)
        {
            this.appliedSetters = new List<Setter>();
            foreach (Setter setter in style.Setters)
            {
                if (this.ReadLocalValue(setter.Property) == DependencyProperty.UnsetValue && !this.HasBindingValue(setter.Property))
                {
                    this.appliedSetters.Add(setter);
                    this.SetValue(setter.Property, setter.Value);
                }
            }

            EventTrigger.ProcessTriggers(this, style);
            StyleHelper.UpdateTriggers(this, style.Triggers);
            this.PropertyValueChanged += this.OnStyledPropertyValueChanged;
        }

        /// <summary>
        /// Detaches the style's triggers (event triggers disconnected, property triggers undone) and
        /// clears the values its setters gave, unless they were changed since.
        /// </summary>
        private void RemoveStyle(Style style)
        {
            this.PropertyValueChanged -= this.OnStyledPropertyValueChanged;
            EventTrigger.DisconnectAllTriggers(this, style.Triggers);
            foreach (TriggerBase trigger in style.Triggers)
            {
                Trigger propertyTrigger = trigger as Trigger;
                if (propertyTrigger != null)
                {
                    propertyTrigger.Undo(this);
                }
            }

            foreach (Setter setter in this.appliedSetters)
            {
                if (object.Equals(this.ReadLocalValue(setter.Property), setter.Property.ConvertValue(setter.Value)))
                {
                    this.ClearValue(setter.Property);
                }
            }

            this.appliedSetters = null;
        }

        private void OnStyledPropertyValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Style style = this.Style;
            if (e.Property != StyleProperty && style != null)
            {
                StyleHelper.ProcessTriggers(this, e.Property, style.Triggers);
            }
        }
    }
}
