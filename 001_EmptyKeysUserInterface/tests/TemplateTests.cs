/*
 * Tests how control templates connect to their host. Event triggers in a template run their
 * command with the host's DataContext and then their actions, and they are stopped when the
 * template is replaced. An implicit style from resources supplies a template that is applied once
 * across several measures. Template parts get generated names and a property trigger, and a
 * trigger on a button's own Triggers collection fires on a click. Probe records how many times
 * OnApplyTemplate runs and asserts that the visual tree is attached by then. Each test starts a
 * fresh engine through TestSetup.Engine.
 */
using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// A bubbling event owned by Probe, used only to fire the event trigger.
        /// </summary>
        private static readonly RoutedEvent PokeEvent =
            EventManager.RegisterRoutedEvent("Poke", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Probe));

        /// <summary>
        /// A control that counts OnApplyTemplate calls and checks the tree is attached by then.
        /// </summary>
        private sealed class Probe : Control
        {
            public int Applied { get; private set; }

            public override void OnApplyTemplate()
            {
                base.OnApplyTemplate();
                // The template root must already be parented to the control when OnApplyTemplate
                // runs.
                Assert.Same(this, this.VisualTree.Parent);
                this.Applied++;
            }
        }

        private static ControlTemplate BorderTemplate()
        {
            // Builds a fresh template on each call. The root Border is named PART_Box and its
            // child is left unnamed, so the child's generated name can be checked.
            return new ControlTemplate(typeof(Probe), parent => new Border { Name = "PART_Box", Child = new Border() });
        }

        [Fact]
        public void EventTriggerRunsItsCommandWithTheHostDataContextThenItsActions()
        {
            TestSetup.Engine();
            var log = new List<string>();
            var trigger = new EventTrigger(PokeEvent);
            // TestCommand logs "command " plus its parameter, so "command data" shows that the
            // parameter is the host's DataContext.
            EventTrigger.SetCommand(trigger, new TestCommand(log));
            trigger.AddAction(new LogAction(log));
            ControlTemplate template = BorderTemplate();
            template.Triggers.Add(trigger);
            var host = new Probe { Name = "host", DataContext = "data" };
            host.Template = template;

            host.RaiseEvent(new RoutedEventArgs(PokeEvent, host));
            // The command runs before the trigger's actions.
            Assert.Equal(new[] { "command data", "action host" }, log);

            // Replacing the template disconnects its event triggers (their actions are stopped).
            log.Clear();
            host.Template = BorderTemplate();
            host.RaiseEvent(new RoutedEventArgs(PokeEvent, host));
            // After the swap and another raise, only the stop entry is logged: the old trigger's
            // action is stopped and not invoked, and the new template has no triggers.
            Assert.Equal(new[] { "stop host" }, log);
        }

        [Fact]
        public void ControlAppliesImplicitStyleTemplateAndItsPropertyTrigger()
        {
            TestSetup.Engine();
            ControlTemplate template = BorderTemplate();
            // The trigger sits on the template but sets Opacity on the templated control when
            // IsEnabled is false.
            var trigger = new Trigger { Property = UIElement.IsEnabledProperty, Value = false };
            trigger.Setters.Add(new Setter(UIElement.OpacityProperty, 0.5f));
            template.Triggers.Add(trigger);
            var style = new Style(typeof(Probe));
            style.Setters.Add(new Setter(Control.TemplateProperty, template));
            var root = new StackPanel();
            // Keyed by the Probe type in the parent's resources, so the control picks this style
            // up without setting Style itself.
            root.Resources[typeof(Probe)] = style;
            var control = new Probe { Name = "Btn", Opacity = 0.8f };
            root.Children.Add(control);

            root.Measure(new Size(100, 100));
            root.Measure(new Size(200, 200));
            // Measuring twice with different sizes still applies the template only once.
            Assert.Equal(1, control.Applied);
            Assert.Same(template, control.Template);
            var box = (Border)StyleHelper.FindNameInTemplateContent(control, "PART_Box", template);
            Assert.Same(control, box.Parent);
            Assert.Same(control, box.TemplatedParent);
            Assert.StartsWith("Btn_", box.Child.Name);
            // The unnamed child gets the host's name, an underscore and a 36-character suffix: 4 +
            // 36 characters in all.
            Assert.Equal(4 + 36, box.Child.Name.Length);
            // The generated name is registered, so a lookup by that name finds the child.
            Assert.Same(box.Child, StyleHelper.FindNameInTemplateContent(control, box.Child.Name, template));
            Assert.Null(StyleHelper.FindNameInTemplateContent(control, "PART_Other", template));

            control.IsEnabled = false;
            // Disabling the control fires the trigger, which sets Opacity to 0.5. IsEnabled also
            // flows down to both template Borders.
            Assert.Equal(0.5f, control.Opacity);
            Assert.False(box.IsEnabled);
            Assert.False(box.Child.IsEnabled);
            control.IsEnabled = true;
            // Re-enabling restores the locally set 0.8 rather than a default value.
            Assert.Equal(0.8f, control.Opacity);
            Assert.True(box.Child.IsEnabled);

            var duplicate = new ControlTemplate(parent => new Border { Name = "x", Child = new Border { Name = "x" } });
            // Two elements named "x" in one template make CreateVisualTree throw.
            Assert.Throws<ArgumentException>(() => duplicate.CreateVisualTree(new Probe()));
        }

        [Fact]
        public void AnOwnTriggerAddedAfterTheTemplateRunsOnAClick()
        {
            var host = new PointerHost(TestSetup.Engine());
            var log = new List<string>();
            var button = new Button { Name = "b", Template = new ControlTemplate(typeof(Button), p => new Border { Background = Brushes.White }) };
            var trigger = new EventTrigger(Button.ClickEvent);
            trigger.AddAction(new LogAction(log));
            // The trigger is added to the button's own Triggers after its Template has been set,
            // and it still runs on a click.
            button.Triggers.Add(trigger);
            host.Add(button, 10, 10, 100, 30);

            host.Click(50, 20);
            Assert.Equal(new[] { "action b" }, log);
        }
    }
}
