/*
 * Exercises the dependency property value layers on a plain UIElement subclass. Two properties are
 * registered once for the whole class. Their change callbacks append to a shared log, so a test
 * clears the log and then compares the exact sequence of callbacks. One test covers default,
 * local, coerced and inherited values. The other stacks expression and animated values over a
 * local one and checks the flags on EffectiveValueEntry directly.
 */
using System.Collections.Generic;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class PropertySystemTests
    {
        /// <summary>
        /// Shared by both properties' change callbacks, so each test clears it before the sequence
        /// it checks.
        /// </summary>
        private static readonly List<string> Changes = new List<string>();

        /// <summary>
        /// Default 1. The coerce callback caps values above 10 at 10. Every effective change is
        /// logged as "old-&gt;new".
        /// </summary>
        private static readonly DependencyProperty LevelProperty =
            DependencyProperty.Register("Level", typeof(float), typeof(Node),
                new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.None,
                    (d, e) => Changes.Add(e.OldValue + "->" + e.NewValue),
                    (d, value) => (float)value > 10f ? 10f : value));

        /// <summary>
        /// An inherited string property. Every element whose effective value changes logs
        /// "Name:value", including elements that only inherit the change.
        /// </summary>
        private static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(string), typeof(Node),
                new FrameworkPropertyMetadata("light", FrameworkPropertyMetadataOptions.Inherits,
                    (d, e) => Changes.Add(((UIElement)d).Name + ":" + e.NewValue)));

        [Fact]
        public void ValuesComeFromDefaultLocalCoercedAndInheritedLayers()
        {
            Node node = new Node();
            Assert.Equal(1f, node.GetValue(LevelProperty));
            Assert.Same(DependencyProperty.UnsetValue, node.ReadLocalValue(LevelProperty));

            Changes.Clear();
            // The first change logs 1->5. Then 50 is coerced to 10 and logs 5->10, while
            // ReadLocalValue still returns the uncoerced 50.
            node.SetValue(LevelProperty, 5);
            node.SetValue(LevelProperty, 50f);
            Assert.Equal(10f, node.GetValue(LevelProperty));
            Assert.Equal(50f, node.ReadLocalValue(LevelProperty));
            // Clearing the local value falls back to the default and logs 10->1.
            node.ClearValue(LevelProperty);
            Assert.Equal(new[] { "1->5", "5->10", "10->1" }, Changes);

            Node root = new Node { Name = "root" };
            Node child = new Node { Name = "child" };
            // The grandchild is attached to child before child has a parent, so it only inherits
            // "dark" once child is attached to root.
            Node grandChild = new Node { Name = "grandChild", Parent = child };
            Changes.Clear();
            root.SetValue(ThemeProperty, "dark");
            child.Parent = root;
            Assert.Equal("dark", grandChild.GetValue(ThemeProperty));
            // A local value on the grandchild blocks inheritance. When root later changes to
            // "blue", only root and child log, and the grandchild keeps "own" without a callback.
            grandChild.SetValue(ThemeProperty, "own");
            root.SetValue(ThemeProperty, "blue");
            Assert.Equal("blue", child.GetValue(ThemeProperty));
            Assert.Equal("own", grandChild.GetValue(ThemeProperty));
            Assert.Equal(new[] { "root:dark", "child:dark", "grandChild:dark", "grandChild:own", "root:blue", "child:blue" }, Changes);
        }

        [Fact]
        public void LayersOverLocalValue()
        {
            Node node = new Node();
            node.SetValue(LevelProperty, 2f);
            // The expression value takes precedence over the local 2, and the animated value then
            // takes precedence over the expression.
            node.SetExpressionValue(LevelProperty, 3f);
            Assert.Equal(3f, node.GetValue(LevelProperty));
            node.SetAnimatedValue(LevelProperty, 4f);
            Assert.Equal(4f, node.GetValue(LevelProperty));
            node.ClearAnimatedValue(LevelProperty);
            // After the animation is cleared, a new local value replaces the expression's result,
            // and clearing the expression afterwards leaves 6.
            node.SetValue(LevelProperty, 6f);
            Assert.Equal(6f, node.GetValue(LevelProperty));
            node.ClearExpressionValue(LevelProperty);
            Assert.Equal(6f, node.GetValue(LevelProperty));

            EffectiveValueEntry entry = new EffectiveValueEntry(LevelProperty, ValueSource.Local, 7f);
            // Coercing a local entry keeps 7 as both the base value and the local value while the
            // entry reports it is coerced.
            entry.SetCoercedValue(8f);
            Assert.True(entry.IsLocal && entry.IsCoerced);
            Assert.Equal(7f, entry.ModifiedValue.BaseValue);
            Assert.Equal(7f, entry.LocalValue);

            EffectiveValueEntry unset = new EffectiveValueEntry(LevelProperty, ValueSource.Unknown);
            // On an entry with an Unknown source, coercion does not make it local, but setting an
            // expression value does.
            unset.SetCoercedValue(8f);
            Assert.False(unset.IsLocal);
            Assert.Same(DependencyProperty.UnsetValue, unset.LocalValue);
            unset.SetExpressionValue(9f);
            Assert.True(unset.IsLocal && unset.IsExpression);
        }

        /// <summary>
        /// Gives an owner type and instance type for the registered properties, with no behaviour
        /// of its own.
        /// </summary>
        private class Node : UIElement
        {
        }
    }
}
