using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Documents;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// internal static helper: FindNameInTemplateContent(templatedParent, name, ControlTemplate) -&gt; UIElement (look-up in ControlTemplate.TemplateCache, used by every OnApplyTemplate), ProcessTriggers(host, changedProperty, triggers) (property triggers), UpdateTemplate(host, old, new) and UpdateTriggers(host, triggers) (attach/detach triggers on template change).
    /// </summary>
    internal static class StyleHelper
    {
        internal static UIElement FindNameInTemplateContent(UIElement templatedParent, string name, ControlTemplate template)
        {
            throw new System.NotImplementedException();
        }

        internal static void ProcessTriggers(UIElement host, DependencyProperty property, List<TriggerBase> triggers)
        {
        }

        internal static void UpdateTemplate(UIElement host, ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
        }

        internal static void UpdateTriggers(UIElement host, List<TriggerBase> triggers)
        {
        }
    }
}
