/*
 * Tests of the binding engine, styles and event triggers. Each test first calls
 * TestSetup.Engine(), then builds a Probe, or a Button in a pointer host, gives it a view model or
 * another element as a source, changes values on either side and asserts the effective values that
 * follow. Probe's Text property has no two-way option, so the metadata-driven two-way behaviour is
 * seen only on Amount.
 */
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Mvvm;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class BindingTests
    {
        /// <summary>
        /// A bubbling routed event owned by Probe; the trigger tests raise it to fire event
        /// triggers.
        /// </summary>
        private static readonly RoutedEvent PokeEvent =
            EventManager.RegisterRoutedEvent("Poke", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Probe));

        [Fact]
        public void OneWayBindingFollowsAViewModelButDoesNotWriteBack()
        {
            TestSetup.Engine();
            WindowViewModel model = new WindowViewModel { Title = "first" };
            Probe probe = new Probe { DataContext = model };
            probe.SetBinding(Probe.TextProperty, new Binding("Title"));
            Assert.Equal("first", probe.GetValue(Probe.TextProperty));

            model.Title = "second";
            Assert.Equal("second", probe.GetValue(Probe.TextProperty));

            // Text does not bind two-way by default, so this local value stays on the element and
            // the model keeps "second".
            probe.SetValue(Probe.TextProperty, "local");
            Assert.Equal("second", model.Title);
        }

        [Fact]
        public void TwoWayBindingWritesBackAndConvertsNumbers()
        {
            TestSetup.Engine();
            WindowViewModel model = new WindowViewModel { Width = 250f };
            Probe probe = new Probe { DataContext = model };

            // Amount binds two-way by default (its metadata says so) and is a double, the source a float.
            probe.SetBinding(Probe.AmountProperty, new Binding("Width"));
            // The source is the float 250f and the target a double, so the value is converted on
            // the way in (250f to 250.0) and on the way back (300.0 to 300f).
            Assert.Equal(250.0, probe.GetValue(Probe.AmountProperty));

            probe.SetValue(Probe.AmountProperty, 300.0);
            Assert.Equal(300f, model.Width);
            Assert.Equal(300.0, probe.GetValue(Probe.AmountProperty));

            model.Width = 120f;
            Assert.Equal(120.0, probe.GetValue(Probe.AmountProperty));

            // An explicit OneWay overrides the metadata.
            probe.SetBinding(Probe.AmountProperty, new Binding("Width") { Mode = BindingMode.OneWay });
            // After rebinding with an explicit OneWay this write stays local, so the model keeps
            // the 120f set earlier.
            probe.SetValue(Probe.AmountProperty, 10.0);
            Assert.Equal(120f, model.Width);
        }

        [Fact]
        public void InheritedDataContextIsFollowedWhenItChanges()
        {
            TestSetup.Engine();
            WindowViewModel first = new WindowViewModel { Title = "first" };
            WindowViewModel second = new WindowViewModel { Title = "second" };
            Probe parent = new Probe { DataContext = first };
            // The child has no DataContext of its own, so attaching it under the parent makes it
            // inherit "first".
            Probe child = new Probe { Parent = parent };
            child.SetBinding(Probe.TextProperty, new Binding("Title"));
            Assert.Equal("first", child.GetValue(Probe.TextProperty));

            // Changing the parent's DataContext reaches the child through inheritance, and its
            // binding moves to the new model.
            parent.DataContext = second;
            Assert.Equal("second", child.GetValue(Probe.TextProperty));

            // The old model is no longer followed, so its changes leave the child's value alone.
            first.Title = "stale";
            Assert.Equal("second", child.GetValue(Probe.TextProperty));

            second.Title = "fresh";
            Assert.Equal("fresh", child.GetValue(Probe.TextProperty));
        }

        [Fact]
        public void MissingPathOrSourceLeavesTheTargetsOwnValue()
        {
            TestSetup.Engine();
            Probe probe = new Probe();
            probe.SetBinding(Probe.TextProperty, new Binding("Title"));
            // With no DataContext the binding has no source, so Text keeps its metadata default
            // "default".
            Assert.Equal("default", probe.GetValue(Probe.TextProperty));

            probe.SetValue(Probe.AmountProperty, 5.0);
            probe.DataContext = new WindowViewModel();
            probe.SetBinding(Probe.AmountProperty, new Binding("NoSuchProperty"));
            // A path naming no property leaves the local 5.0 in place.
            Assert.Equal(5.0, probe.GetValue(Probe.AmountProperty));
            // Once a DataContext exists, the earlier Text binding resolves Title, which a fresh
            // WindowViewModel leaves null.
            Assert.Null(probe.GetValue(Probe.TextProperty));
        }

        [Fact]
        public void BoolSourceBindsToVisibility()
        {
            TestSetup.Engine();
            WindowViewModel model = new WindowViewModel();
            Probe probe = new Probe { DataContext = model };
            probe.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible"));
            // IsVisible starts true and maps to Visible; false maps to Collapsed, not Hidden.
            Assert.Equal(Visibility.Visible, probe.GetValue(UIElement.VisibilityProperty));

            model.IsVisible = false;
            Assert.Equal(Visibility.Collapsed, probe.GetValue(UIElement.VisibilityProperty));
        }

        [Fact]
        public void DependencyPropertySourceIsFollowedUntilBindingsAreCleared()
        {
            TestSetup.Engine();
            Probe source = new Probe();
            source.SetValue(Probe.TextProperty, "a");
            Probe target = new Probe();
            target.SetValue(Probe.TextProperty, "own");
            // The source here is another element's dependency property rather than a data context
            // path, and it replaces the target's own value "own" while bound.
            target.SetBinding(Probe.TextProperty, new Binding(Probe.TextProperty) { Source = source });
            Assert.Equal("a", target.GetValue(Probe.TextProperty));

            source.SetValue(Probe.TextProperty, "b");
            Assert.Equal("b", target.GetValue(Probe.TextProperty));

            BindingOperations.ClearAllBindings(target);
            // Clearing the bindings brings back the value that was set before binding, and later
            // changes to the source no longer reach the target.
            Assert.Equal("own", target.GetValue(Probe.TextProperty));
            source.SetValue(Probe.TextProperty, "c");
            Assert.Equal("own", target.GetValue(Probe.TextProperty));
        }

        [Fact]
        public void EventTriggerRunsTheCommandFromItsPathThenTheActions()
        {
            TestSetup.Engine();
            List<string> log = new List<string>();
            CommandModel model = new CommandModel { Command = new TestCommand(log) };
            Probe host = new Probe { Name = "host", DataContext = model };
            EventTrigger trigger = new EventTrigger(PokeEvent);
            EventTrigger.SetCommandPath(trigger, "Command");
            trigger.AddAction(new LogAction(log));
            host.Triggers.Add(trigger);
            // Connects the triggers in host.Triggers, so that raising PokeEvent on the host
            // reaches this trigger.
            EventTrigger.ProcessTriggers(host);

            host.RaiseEvent(new RoutedEventArgs(PokeEvent, host));
            // The command named by the path runs before the trigger's actions. The first entry
            // carries the model's ToString text and the second the host's Name.
            Assert.Equal(new[] { "command model", "action host" }, log);
        }

        [Fact]
        public void StyleGivesSetterValuesAndTriggersUntilReplaced()
        {
            TestSetup.Engine();
            List<string> log = new List<string>();
            Style style = new Style(typeof(Probe));
            style.Setters.Add(new Setter(Probe.TextProperty, "styled"));
            style.Setters.Add(new Setter(Probe.AmountProperty, 7));
            EventTrigger trigger = new EventTrigger(PokeEvent);
            trigger.AddAction(new LogAction(log));
            style.Triggers.Add(trigger);
            Trigger hot = new Trigger { Property = Probe.TextProperty, Value = "hot" };
            hot.Setters.Add(new Setter(Probe.AmountProperty, 9.0));
            style.Triggers.Add(hot);

            Probe probe = new Probe { Name = "host" };
            probe.SetValue(Probe.TextProperty, "mine");
            probe.Style = style;
            // The local "mine" wins because the style only fills properties with no local or bound
            // value.
            Assert.Equal("mine", probe.GetValue(Probe.TextProperty));
            Assert.Equal(7.0, probe.GetValue(Probe.AmountProperty));
            probe.RaiseEvent(new RoutedEventArgs(PokeEvent, probe));
            Assert.Equal(new[] { "action host" }, log);
            probe.SetValue(Probe.TextProperty, "hot");
            // Text now equals the trigger's value "hot", so the trigger's setter gives Amount 9.0.
            Assert.Equal(9.0, probe.GetValue(Probe.AmountProperty));

            probe.Style = new Style(typeof(Probe));
            // Replacing the style removes the old one, so its trigger and setter values go and
            // Amount falls back to its default 0.0.
            Assert.Equal(0.0, probe.GetValue(Probe.AmountProperty));
            probe.RaiseEvent(new RoutedEventArgs(PokeEvent, probe));
            // The log gains "stop host" but no new "action host", so the old style's event trigger
            // no longer runs its action.
            Assert.Equal(new[] { "action host", "stop host" }, log);
        }

        [Fact]
        public void AStyleSetterAndAnEndedTriggerLeaveABoundValue()
        {
            var host = new PointerHost(TestSetup.Engine());
            var style = new Style(typeof(Button));
            // The Button style is found by its type key in the canvas resources. Its Background
            // setter is skipped because the button already has a bound Background.
            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(Button), p => new Border { Background = Brushes.White })));
            style.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Transparent));
            var hover = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
            hover.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.White));
            style.Triggers.Add(hover);
            host.Canvas.Resources[typeof(Button)] = style;
            var bound = new SolidColorBrush(new ColorW(1f, 0f, 0f, 1f));
            var button = new Button();
            button.SetBinding(Control.BackgroundProperty, new Binding("Brush") { Source = new BrushModel { Brush = bound } });
            host.Add(button, 10, 10, 100, 30);
            Assert.Same(bound, button.Background);

            // The point (50, 20) lies inside the button's rectangle, from 10 to 110 across and 10
            // to 40 down, so the hover trigger applies White.
            host.Move(50, 20);
            Assert.Same(Brushes.White, button.Background);
            host.Move(300, 300);
            // Moving outside ends the trigger, and the bound brush returns rather than the
            // setter's Transparent.
            Assert.Same(bound, button.Background);
        }

        /// <summary>
        /// A bare element with Text, defaulting to "default", and Amount, a double that binds
        /// two-way unless a binding says otherwise.
        /// </summary>
        private class Probe : UIElement
        {
            public static readonly DependencyProperty TextProperty =
                DependencyProperty.Register("Text", typeof(string), typeof(Probe), new FrameworkPropertyMetadata("default"));

            public static readonly DependencyProperty AmountProperty =
                DependencyProperty.Register("Amount", typeof(double), typeof(Probe),
                    new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        }

        private class BrushModel
        {
            public Brush Brush { get; set; }
        }

        private class CommandModel
        {
            public ICommand Command { get; set; }

            /// <summary>
            /// Gives "model", the text expected in the command's log entry in the event trigger
            /// test.
            /// </summary>
            public override string ToString()
            {
                return "model";
            }
        }

    }
}
