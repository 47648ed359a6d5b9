using System;

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Attached properties for gamepad navigation: the TabIndex that each D-pad direction moves
    /// focus to (-1 for none), and the help element shown while the element has gamepad focus
    /// (<c>Target</c>, or found by <c>TargetName</c>).
    /// </summary>
    public static class GamepadHelp
    {
        /// <summary>Identifies the TabIndexUp attached property.</summary>
        public static readonly DependencyProperty TabIndexUpProperty;

        /// <summary>Identifies the TabIndexDown attached property.</summary>
        public static readonly DependencyProperty TabIndexDownProperty;

        /// <summary>Identifies the TabIndexLeft attached property.</summary>
        public static readonly DependencyProperty TabIndexLeftProperty;

        /// <summary>Identifies the TabIndexRight attached property.</summary>
        public static readonly DependencyProperty TabIndexRightProperty;

        /// <summary>Identifies the Target attached property.</summary>
        public static readonly DependencyProperty TargetProperty;

        /// <summary>Identifies the TargetName attached property.</summary>
        public static readonly DependencyProperty TargetNameProperty;

        private static readonly Type typeOfThis = typeof(GamepadHelp);

        static GamepadHelp()
        {
            TabIndexUpProperty = DependencyProperty.RegisterAttached("TabIndexUp", typeof(int), typeOfThis, new FrameworkPropertyMetadata(-1));
            TabIndexDownProperty = DependencyProperty.RegisterAttached("TabIndexDown", typeof(int), typeOfThis, new FrameworkPropertyMetadata(-1));
            TabIndexLeftProperty = DependencyProperty.RegisterAttached("TabIndexLeft", typeof(int), typeOfThis, new FrameworkPropertyMetadata(-1));
            TabIndexRightProperty = DependencyProperty.RegisterAttached("TabIndexRight", typeof(int), typeOfThis, new FrameworkPropertyMetadata(-1));
            TargetProperty = DependencyProperty.RegisterAttached("Target", typeof(UIElement), typeOfThis, new FrameworkPropertyMetadata(null));
            TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeOfThis, new FrameworkPropertyMetadata(null));
        }

        /// <summary>Gets the TabIndex that D-pad up moves to.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The tab index, or -1.</returns>
        public static int GetTabIndexUp(DependencyObject element)
        {
            return (int)element.GetValue(TabIndexUpProperty);
        }

        /// <summary>Sets the TabIndex that D-pad up moves to.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The tab index, or -1.</param>
        public static void SetTabIndexUp(DependencyObject element, int value)
        {
            element.SetValue(TabIndexUpProperty, value);
        }

        /// <summary>Gets the TabIndex that D-pad down moves to.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The tab index, or -1.</returns>
        public static int GetTabIndexDown(DependencyObject element)
        {
            return (int)element.GetValue(TabIndexDownProperty);
        }

        /// <summary>Sets the TabIndex that D-pad down moves to.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The tab index, or -1.</param>
        public static void SetTabIndexDown(DependencyObject element, int value)
        {
            element.SetValue(TabIndexDownProperty, value);
        }

        /// <summary>Gets the TabIndex that D-pad left moves to.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The tab index, or -1.</returns>
        public static int GetTabIndexLeft(DependencyObject element)
        {
            return (int)element.GetValue(TabIndexLeftProperty);
        }

        /// <summary>Sets the TabIndex that D-pad left moves to.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The tab index, or -1.</param>
        public static void SetTabIndexLeft(DependencyObject element, int value)
        {
            element.SetValue(TabIndexLeftProperty, value);
        }

        /// <summary>Gets the TabIndex that D-pad right moves to.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The tab index, or -1.</returns>
        public static int GetTabIndexRight(DependencyObject element)
        {
            return (int)element.GetValue(TabIndexRightProperty);
        }

        /// <summary>Sets the TabIndex that D-pad right moves to.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The tab index, or -1.</param>
        public static void SetTabIndexRight(DependencyObject element, int value)
        {
            element.SetValue(TabIndexRightProperty, value);
        }

        /// <summary>Gets the help element.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The help element, or null.</returns>
        public static UIElement GetTarget(DependencyObject element)
        {
            return (UIElement)element.GetValue(TargetProperty);
        }

        /// <summary>Sets the help element.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The help element.</param>
        public static void SetTarget(DependencyObject element, UIElement value)
        {
            element.SetValue(TargetProperty, value);
        }

        /// <summary>Gets the name of the help element.</summary>
        /// <param name="element">The element.</param>
        /// <returns>The name, or null.</returns>
        public static string GetTargetName(DependencyObject element)
        {
            return (string)element.GetValue(TargetNameProperty);
        }

        /// <summary>Sets the name of the help element.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The name.</param>
        public static void SetTargetName(DependencyObject element, string value)
        {
            element.SetValue(TargetNameProperty, value);
        }
    }
}
