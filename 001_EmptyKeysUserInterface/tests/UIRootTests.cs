using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Mvvm;
using EngineStandIn;
using Xunit;

namespace EmptyKeys.UserInterface.Tests
{
    public class UIRootTests
    {
        [Fact]
        public void AFrameLaysOutAndDrawsTheLayersInOrder()
        {
            StandInEngine engine = new StandInEngine(1280, 720);
            // The root and the engine share one size, so the normalized coordinates used in hit
            // tests map onto the same 1280x720 pixel space.
            UIRoot root = new UIRoot(1280, 720) { Content = Colored(1) };
            root.OwnedWindowsContent = new ObservableCollection<WindowViewModel>
            {
                new WindowViewModel(), new WindowViewModel { IsOnTop = true },
            };
            root.Windows[0].Content = Colored(2);
            root.Windows[1].Content = Colored(3);
            root.VirtualKeyboard = new VirtualKeyboard { Visibility = Visibility.Visible };
            // Showing the message box adds the half-transparent full-width overlay that is looked
            // for below.
            MessageBox.Instance.Show("text", "caption", null);

            root.UpdateLayout(16);
            // Clearing after layout keeps only the calls made by this Draw.
            engine.StandInRenderer.Calls.Clear();
            root.Draw(16);

            // Only the Colored borders are pure red, so this keeps one entry per layer. Distinct
            // keeps each layer's first draw, which gives the draw order: the plain window, then
            // root content, then the on-top window.
            List<byte> order = engine.StandInRenderer.Calls.Where(c => c.Color.R > 0 && c.Color.G == 0 && c.Color.B == 0)
                .Select(c => c.Color.R).Distinct().ToList();
            Assert.Equal(new[] { Red(2), Red(1), Red(3) }, order);
            // The overlay must follow the on-top window's last draw, so the message box sits above
            // every other layer.
            int overlay = engine.StandInRenderer.Calls.FindIndex(c => c.Size.Width == 1280 && c.Color.A == 128);
            int lastWindow = engine.StandInRenderer.Calls.FindLastIndex(c => c.Color.R == Red(3) && c.Color.G == 0);
            Assert.True(overlay > lastWindow);
            Assert.Equal(100f, root.Windows[0].VisualPosition.X);
            Assert.Equal(new PointF(0, 0), root.VisualPosition);
        }

        [Fact]
        public void HitTestsGoToThePixelAndAVisibleMessageBoxTakesThemAll()
        {
            new StandInEngine(1280, 720);
            Canvas canvas = new Canvas { Background = null };
            Border target = new Border { Width = 20, Height = 20, Background = Brushes.White };
            Canvas.SetLeft(target, 630);
            canvas.Children.Add(target);
            UIRoot root = new UIRoot(1280, 720) { Content = canvas };
            root.UpdateLayout(16);

            // Coordinates are fractions of the root size. 0.5 × 1280 = 640 lies inside the
            // target's 630..650 span, and 10/720 × 720 = 10 lies inside its 20-pixel height. 0.48
            // × 1280 = 614.4 lies left of it.
            Assert.Same(target, root.InputHitTest(0.5f, 10f / 720));
            Assert.NotSame(target, root.InputHitTest(0.48f, 10f / 720));

            // A popup elsewhere does not take a virtual keyboard key's hit.
            Window popupWindow = UIRoot.PopupWindow;
            // PopupWindow is static and outlives this test, so it is saved above and restored
            // after the check.
            UIRoot.PopupWindow = new Window { Width = 10, Height = 10, Visibility = Visibility.Visible };
            root.VirtualKeyboard = new VirtualKeyboard { Visibility = Visibility.Visible };
            root.UpdateLayout(16);
            // The hit at pixel (12, 490) may land on a child key, so the loop climbs parents to
            // confirm it belongs to the keyboard.
            UIElement key = root.InputHitTest(12f / 1280, 490f / 720);
            while (key != null && key != root.VirtualKeyboard)
            {
                key = key.Parent;
            }

            Assert.NotNull(key);
            UIRoot.PopupWindow = popupWindow;

            MessageBox.Instance.Show("text", "caption", null);
            root.UpdateLayout(16);
            // With the message box visible, the same point that hit the target no longer reaches
            // it.
            Assert.NotSame(target, root.InputHitTest(0.5f, 10f / 720));
        }

        [Fact]
        public void OwnedWindowsFollowTheCollectionAndWriteTheirPositionBack()
        {
            new StandInEngine(1280, 720);
            UIRoot root = new UIRoot(1280, 720);
            WindowViewModel first = new WindowViewModel { Title = "first" };
            WindowViewModel second = new WindowViewModel { Title = "second", Left = 300 };
            ObservableCollection<WindowViewModel> windows = new ObservableCollection<WindowViewModel> { first };
            root.OwnedWindowsContent = windows;
            // Adding to the bound collection after assignment must still add a window, in
            // collection order.
            windows.Add(second);
            Assert.Equal(new[] { "first", "second" }, root.Windows.Select(w => w.Title));
            Assert.Equal(300f, root.Windows[1].Left);

            // The window's Left is written back to its view model, in the opposite direction from
            // the binding in the collection.
            root.Windows[0].Left = 42;
            Assert.Equal(42f, first.Left);

            // Replacing index 0 and removing index 1 must leave a single window built from the new
            // item.
            windows[0] = new WindowViewModel { Title = "third" };
            windows.RemoveAt(1);
            Assert.Equal(new[] { "third" }, root.Windows.Select(w => w.Title));
            windows.Clear();
            Assert.Empty(root.Windows);

            // A collection that changes several items at once.
            BulkCollection bulk = new BulkCollection();
            root.OwnedWindowsContent = bulk;
            Assert.Equal(new[] { "a", "b", "c", "d" }, root.Windows.Select(w => w.Title));
            // Replace at index 1 with two new items turns a,b,c,d into a,x,y,d, so the root must
            // handle events that carry more than one item.
            bulk.ReplaceTwo(1, new WindowViewModel { Title = "x" }, new WindowViewModel { Title = "y" });
            Assert.Equal(new[] { "a", "x", "y", "d" }, root.Windows.Select(w => w.Title));
            bulk.RemoveTwo(1);
            Assert.Equal(new[] { "a", "d" }, root.Windows.Select(w => w.Title));
        }

        [Fact]
        public void ExpanderShowsAndHidesItsContentRow()
        {
            new StandInEngine(1280, 720);
            Border content = new Border { Height = 50 };
            Expander expander = new Expander { Header = "More", Content = content, VerticalAlignment = VerticalAlignment.Top };
            UIRoot root = new UIRoot(1280, 720) { Content = expander };
            root.UpdateLayout(16);
            // The collapsed height is taken after the first layout, so the later checks compare
            // against a measured value.
            float collapsedHeight = expander.ActualHeight;

            expander.IsExpanded = true;
            root.UpdateLayout(16);
            // Expanding adds at least the content's 50-pixel height and moves focus to the
            // expander.
            Assert.True(expander.ActualHeight >= collapsedHeight + 50);
            Assert.True(expander.IsFocused);

            expander.IsExpanded = false;
            root.UpdateLayout(16);
            Assert.Equal(collapsedHeight, expander.ActualHeight);
        }

        [Fact]
        public void AnAnimationStartedByAnEventTriggerEndsAtItsValue()
        {
            new StandInEngine(1280, 720);
            Border border = new Border();
            EventTrigger trigger = new EventTrigger(UIElement.MouseDownEvent);
            trigger.AddAction(new PropertyAnimationAction { Property = UIElement.OpacityProperty, From = 0, To = 1, Duration = 100 });
            border.Triggers.Add(trigger);
            UIRoot root = new UIRoot(1280, 720) { Content = border };
            root.UpdateLayout(16);

            // MouseDown fires the trigger, which sets Opacity to From (0) at once.
            border.RaiseEvent(new MouseButtonEventArgs(MouseButton.Left, null, 0, UIElement.MouseDownEvent, border));
            Assert.Equal(0f, border.Opacity);
            root.UpdateLayout(50);
            // After 50 of 100 time units the value is halfway: 0 + (1 − 0) × 50/100 = 0.5.
            Assert.Equal(0.5f, border.Opacity);
            root.UpdateLayout(50);
            root.UpdateLayout(50);
            // After 150 units in total, past the 100-unit Duration, Opacity stays at To.
            Assert.Equal(1f, border.Opacity);
        }

        [Fact]
        public void AWindowBehindARootWithNoContentTakesAClick()
        {
            TestSetup.Engine();
            // The root has no Content, so the click at the window can only reach the window.
            UIRoot root = new UIRoot(800, 600);
            root.OwnedWindowsContent = new ObservableCollection<WindowViewModel> { new WindowViewModel() };
            root.UpdateLayout(16);

            TestSetup.Click(root, root.Windows[0]);
            Assert.True(root.Windows[0].IsActive);
        }

        /// <summary>
        /// Makes a 50x50 border whose colour is red index/10 with green and blue 0, for example
        /// index 3 gives red 0.3.
        /// </summary>
        private static Border Colored(int index)
        {
            return new Border { Width = 50, Height = 50, Background = new SolidColorBrush(new ColorW(index / 10f, 0, 0, 1)) };
        }

        /// <summary>
        /// Returns the byte ColorW stores for Colored's colour, so comparisons match ColorW's own
        /// conversion.
        /// </summary>
        private static byte Red(int index)
        {
            return new ColorW(index / 10f, 0, 0, 1).R;
        }

        /// <summary>
        /// A bare enumerable, not a list, that raises change events covering two items at once,
        /// seeded with a, b, c and d.
        /// </summary>
        private class BulkCollection : IEnumerable, INotifyCollectionChanged
        {
            private readonly List<object> items = new List<object>
            {
                new WindowViewModel { Title = "a" }, new WindowViewModel { Title = "b" },
                new WindowViewModel { Title = "c" }, new WindowViewModel { Title = "d" },
            };

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IEnumerator GetEnumerator()
            {
                return this.items.GetEnumerator();
            }

            public void ReplaceTwo(int index, object first, object second)
            {
                // The old items are copied before being overwritten, so the Replace event can
                // report both old and new items at the same index.
                List<object> old = this.items.GetRange(index, 2);
                this.items[index] = first;
                this.items[index + 1] = second;
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new List<object> { first, second }, old, index));
            }

            public void RemoveTwo(int index)
            {
                // The removed items are captured before RemoveRange so the Remove event can list
                // them with their start index.
                List<object> old = this.items.GetRange(index, 2);
                this.items.RemoveRange(index, 2);
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
            }
        }
    }
}
