/*
 * Builds the default styles for buttons, toggles, check and radio boxes, thumbs, progress bars,
 * sliders and scroll bars, and stores each one under its control type. Each style is made by
 * CreateStyle from a brush and a function that builds the visual tree for the templated control it
 * receives. Most trees start from CreateBackgroundTree, a border that follows the control's
 * background, border brush and border thickness. The progress bar, slider and scroll bar trees
 * name their parts with the PART_ names that the controls look up. The three brushes below are
 * frozen and shared by every style that uses them.
 */
using System;
using System.Collections.Generic;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Media;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// Default styles of buttons, toggles, thumbs, progress bars, sliders and scroll bars.
    /// </summary>
    internal static partial class DefaultTheme
    {
        /// <summary>
        /// The colours are shared by many styles, so they are frozen. ButtonBrush is a mid-dark
        /// grey (0.3 per channel), GrooveBrush is darker (0.15) and is used for grooves and check
        /// boxes, and ThumbBrush is light (0.7). All three are opaque.
        /// </summary>
        private static readonly Brush ButtonBrush = new SolidColorBrush(new ColorW(0.3f, 0.3f, 0.3f, 1f)) { IsFrozen = true };
        private static readonly Brush GrooveBrush = new SolidColorBrush(new ColorW(0.15f, 0.15f, 0.15f, 1f)) { IsFrozen = true };
        private static readonly Brush ThumbBrush = new SolidColorBrush(new ColorW(0.7f, 0.7f, 0.7f, 1f)) { IsFrozen = true };

        /// <summary>
        /// Each assignment replaces any entry already stored under the same type key. Button,
        /// ToggleButton and RepeatButton share one tree.
        /// </summary>
        static partial void AddButtonStyles(Dictionary<object, object> resources)
        {
            resources[typeof(Button)] = CreateStyle(typeof(Button), ButtonBrush, CreateButtonTree);
            resources[typeof(ToggleButton)] = CreateStyle(typeof(ToggleButton), ButtonBrush, CreateButtonTree);
            resources[typeof(RepeatButton)] = CreateStyle(typeof(RepeatButton), ButtonBrush, CreateButtonTree);
            // The lambda fixes the mark size. Check boxes get an 8x8 mark and radio buttons a 6x6
            // mark, both inside the same 16x16 box.
            resources[typeof(CheckBox)] = CreateStyle(typeof(CheckBox), GrooveBrush, p => CreateCheckTree(p, 8));
            resources[typeof(RadioButton)] = CreateStyle(typeof(RadioButton), GrooveBrush, p => CreateCheckTree(p, 6));
            resources[typeof(Thumb)] = CreateStyle(typeof(Thumb), ThumbBrush, CreateBackgroundTree);
            resources[typeof(ProgressBar)] = CreateStyle(typeof(ProgressBar), GrooveBrush, CreateProgressBarTree);
            // The slider's tree has no background border, so it gets no brush. Its groove colour
            // comes from the repeat buttons in CreateSliderTree.
            resources[typeof(Slider)] = CreateStyle(typeof(Slider), null, CreateSliderTree);
            resources[typeof(ScrollBar)] = CreateStyle(typeof(ScrollBar), GrooveBrush, CreateScrollBarTree);
        }

        /// <summary>
        /// A border drawing the control's background and border, with the control's content inset
        /// by its padding.
        /// </summary>
        private static UIElement CreateButtonTree(UIElement parent)
        {
            // The cast holds because CreateBackgroundTree always returns a Border.
            Border root = (Border)CreateBackgroundTree(parent);
            ContentPresenter presenter = PaddedContentPresenter(parent);
            // The padding is applied as the presenter's margin. Centring keeps the content in the
            // middle when the button is larger than its content.
            presenter.HorizontalAlignment = HorizontalAlignment.Center;
            presenter.VerticalAlignment = VerticalAlignment.Center;
            root.Child = presenter;
            return root;
        }

        /// <summary>
        /// A border drawing the control's background and border.
        /// </summary>
        private static UIElement CreateBackgroundTree(UIElement parent)
        {
            Border root = new Border();
            Bind(root, Border.BackgroundProperty, parent, Control.BackgroundProperty);
            Bind(root, Border.BorderBrushProperty, parent, Control.BorderBrushProperty);
            Bind(root, Border.BorderThicknessProperty, parent, Control.BorderThicknessProperty);
            return root;
        }

        /// <summary>
        /// A box with a mark shown while checked (half visible while indeterminate), then the content.
        /// </summary>
        private static UIElement CreateCheckTree(UIElement parent, float markSize)
        {
            // The parent must be a ToggleButton, as CheckBox and RadioButton are here. Any other
            // type makes this cast throw.
            ToggleButton toggle = (ToggleButton)parent;
            StackPanel root = new StackPanel();
            root.Orientation = Orientation.Horizontal;

            Border box = (Border)CreateBackgroundTree(parent);
            box.Width = 16;
            box.Height = 16;
            box.VerticalAlignment = VerticalAlignment.Center;

            Border mark = new Border();
            mark.Width = markSize;
            mark.Height = markSize;
            mark.HorizontalAlignment = HorizontalAlignment.Center;
            mark.VerticalAlignment = VerticalAlignment.Center;
            Bind(mark, Border.BackgroundProperty, parent, Control.ForegroundProperty);
            box.Child = mark;

            // IsChecked has three states: false hides the mark, null (indeterminate) shows it at
            // half opacity, and true shows it fully. Hidden rather than Collapsed keeps the mark's
            // 16x16 box the same size in every state.
            RoutedEventHandler update = (s, e) =>
            {
                mark.Visibility = toggle.IsChecked == false ? Visibility.Hidden : Visibility.Visible;
                mark.Opacity = toggle.IsChecked == null ? 0.5f : 1f;
            };
            // Runs once now, so the mark matches the starting state before any event fires.
            update(null, null);
            // The same handler serves all three events, so every state change re-runs the whole
            // mapping.
            toggle.Checked += update;
            toggle.Unchecked += update;
            toggle.Indeterminate += update;

            // Unlike in CreateButtonTree, the content here is not inset by the control's Padding.
            ContentPresenter presenter = new ContentPresenter();
            presenter.VerticalAlignment = VerticalAlignment.Center;
            Bind(presenter, ContentPresenter.ContentProperty, parent, ContentControl.ContentProperty);

            root.Children.Add(box);
            root.Children.Add(presenter);
            return root;
        }

        /// <summary>
        /// PART_Track drawing the background, with PART_Indicator drawing the foreground from its start.
        /// </summary>
        private static UIElement CreateProgressBarTree(UIElement parent)
        {
            Border track = (Border)CreateBackgroundTree(parent);
            track.Name = "PART_Track";
            Border indicator = new Border();
            indicator.Name = "PART_Indicator";
            indicator.HorizontalAlignment = HorizontalAlignment.Left;
            // The indicator is left-aligned in both orientations. A horizontal bar aligns it to
            // the top, and a vertical bar aligns it to the bottom, so a vertical indicator grows
            // up from the bottom edge.
            indicator.VerticalAlignment = ((ProgressBar)parent).Orientation == Orientation.Horizontal ? VerticalAlignment.Top : VerticalAlignment.Bottom;
            Bind(indicator, Border.BackgroundProperty, parent, Control.ForegroundProperty);
            track.Child = indicator;
            return track;
        }

        /// <summary>
        /// PART_Track with a groove of two repeat buttons and a thumb; as the thumb, the buttons are
        /// no tab stops.
        /// </summary>
        private static UIElement CreateSliderTree(UIElement parent)
        {
            // The orientation is read once, when the tree is built. The thumb sizes below depend
            // on it.
            bool vertical = ((Slider)parent).Orientation == Orientation.Vertical;
            Track track = new Track();
            track.Name = "PART_Track";
            track.DecreaseRepeatButton = new RepeatButton { Background = GrooveBrush, IsTabStop = false };
            track.IncreaseRepeatButton = new RepeatButton { Background = GrooveBrush, IsTabStop = false };
            // The thumb's long side lies across the groove. A vertical slider gets a 20-wide,
            // 10-high thumb, and a horizontal slider a 10-wide, 20-high thumb.
            track.Thumb = new Thumb { Width = vertical ? 20 : 10, Height = vertical ? 10 : 20 };
            return track;
        }

        /// <summary>
        /// Two line buttons at the ends and PART_Track between them; none of the bar's parts is a tab stop.
        /// </summary>
        private static UIElement CreateScrollBarTree(UIElement parent)
        {
            bool vertical = ((ScrollBar)parent).Orientation == Orientation.Vertical;
            DockPanel root = new DockPanel();
            // The DockPanel draws the bar's background, so the transparent page buttons below show
            // it through.
            Bind(root, Control.BackgroundProperty, parent, Control.BackgroundProperty);

            // The 16x16 line buttons dock to the two ends: top and bottom for a vertical bar, left
            // and right for a horizontal one.
            RepeatButton lineDecrease = new RepeatButton { Name = "PART_LineDecrease", Width = 16, Height = 16, IsTabStop = false };
            DockPanel.SetDock(lineDecrease, vertical ? Dock.Top : Dock.Left);
            RepeatButton lineIncrease = new RepeatButton { Name = "PART_LineIncrease", Width = 16, Height = 16, IsTabStop = false };
            DockPanel.SetDock(lineIncrease, vertical ? Dock.Bottom : Dock.Right);

            // A vertical bar grows downward, so its track is reversed.
            Track track = new Track();
            track.Name = "PART_Track";
            track.IsDirectionReversed = vertical;
            // The page areas on either side of the thumb are transparent repeat buttons, so clicks
            // there still reach the track while the bar's background shows.
            track.DecreaseRepeatButton = new RepeatButton { Background = Brushes.Transparent, IsTabStop = false };
            track.IncreaseRepeatButton = new RepeatButton { Background = Brushes.Transparent, IsTabStop = false };
            track.Thumb = new Thumb();

            // The track is added last, so as the DockPanel's last child it fills the space between
            // the two line buttons.
            root.Children.Add(lineDecrease);
            root.Children.Add(lineIncrease);
            root.Children.Add(track);
            return root;
        }
    }
}
