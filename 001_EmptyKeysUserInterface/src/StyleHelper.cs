using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Template and trigger helpers: finds named template elements, and applies a property
    /// trigger's setters to its host while the trigger's condition holds.
    /// </summary>
    internal static class StyleHelper
    {
        /// <summary>
        /// Finds an element by name among the elements a template created for a control.
        /// </summary>
        /// <param name="templatedParent">The control the template was applied to.</param>
        /// <param name="name">The name.</param>
        /// <param name="template">The template.</param>
        /// <returns>The element, or null.</returns>
        internal static UIElement FindNameInTemplateContent(UIElement templatedParent, string name, ControlTemplate template)
        {
            Dictionary<string, DependencyObject> names;
            DependencyObject found;
            if (template != null && template.TemplateCache.TryGetValue(templatedParent, out names)
                && names.TryGetValue(name, out found))
            {
                return found as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Re-evaluates the property triggers that watch a property which just changed on the host.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="property">The changed property.</param>
        /// <param name="triggers">The triggers.</param>
        internal static void ProcessTriggers(UIElement host, DependencyProperty property, List<TriggerBase> triggers)
        {
            for (int i = 0; i < triggers.Count; i++)
            {
                Trigger trigger = triggers[i] as Trigger;
                if (trigger != null && trigger.Property == property)
                {
                    trigger.Evaluate(host);
                }
            }
        }

        /// <summary>
        /// Detaches an old template from the host: its property triggers are undone and its event
        /// triggers disconnected.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="oldTemplate">The template being replaced.</param>
        /// <param name="newTemplate">The new template, or null.</param>
        internal static void UpdateTemplate(UIElement host, ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
            for (int i = 0; i < oldTemplate.Triggers.Count; i++)
            {
                Trigger trigger = oldTemplate.Triggers[i] as Trigger;
                if (trigger != null)
                {
                    trigger.Undo(host);
                }
            }

            EventTrigger.DisconnectAllTriggers(host, oldTemplate.Triggers);
        }

        /// <summary>
        /// Evaluates every property trigger on the host, e.g. after a new template is applied.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="triggers">The triggers.</param>
        internal static void UpdateTriggers(UIElement host, List<TriggerBase> triggers)
        {
            for (int i = 0; i < triggers.Count; i++)
            {
                Trigger trigger = triggers[i] as Trigger;
                if (trigger != null)
                {
                    trigger.Evaluate(host);
                }
            }
        }
    }
}
