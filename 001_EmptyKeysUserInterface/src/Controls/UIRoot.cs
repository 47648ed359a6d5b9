using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// User interface root element
	/// </summary>
	public class UIRoot : ContentControl
	{
		/// <summary>
		/// used as externa popup helper
		/// </summary>
		public static Window PopupWindow { get; set; }

		private static readonly object windowsLockObject = new object();

		/// <summary>
		/// represents owned window content
		/// </summary>
		public static readonly DependencyProperty OwnedWindowsContentProperty;

		/// <summary>
		/// represents tab navigation
		/// </summary>
		public static readonly DependencyProperty IsTabNavigationEnabledProperty;

		/// <summary>
		/// Message box overlay
		/// </summary>
		public static readonly DependencyProperty MessageBoxOverlayProperty;

		private static readonly Type typeOfThis;

		/// <summary>
		/// Gets or sets the dpi x.
		/// </summary>
		/// <value>
		/// The dpi x.
		/// </value>
		public static int DpiX { get; set; }

		/// <summary>
		/// Gets or sets the dpi y.
		/// </summary>
		/// <value>
		/// The dpi y.
		/// </value>
		public static int DpiY { get; set; }

		private static DependencyObjectType dependencyType;
		private static readonly float defaultWindowTop = 100f;

		private static readonly float defaultWindowLeft = 100f;

		private static readonly float defaultWindowWidth = 200f;

		private static readonly float defaultWindowHeight = 100f;

		private Size size;
		private INotifyCollectionChanged previousOwnedWindows;
		private Window messageBox;

		private Size hitTestRenderSize;
		private List<Window> windowsOnTop = new List<Window>();

		private bool thumbStickActive;
		private UIElement currentGamepadHelpTarget;

		private readonly float thumbStickZone = 0.95f;

		/// <summary>
		/// Represents *.OwnedWindowsContent* property on this class template.
		/// </summary>
		public IEnumerable OwnedWindowsContent
		{
			get
			{
				return (IEnumerable)GetValue(OwnedWindowsContentProperty);
			}
			set
			{
				SetValue(OwnedWindowsContentProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the multithread locking when MVVM is used
		/// Default is disabled for multi thread system with atomic
		/// commands executing
		/// </summary>
		/// <value>
		/// The multithread locking enabled.
		/// </value>
		public bool EnabledMultiThreadLocking
		{
			get
			{
				return ContextLayoutManager.Instance.EnabledMultiThreadLocking;
			}
			set
			{
				ContextLayoutManager.Instance.EnabledMultiThreadLocking = value;
			}
		}

		/// <summary>
		/// Represents *.IsTabNavigationEnabled* property
		/// </summary>
		public bool IsTabNavigationEnabled
		{
			get
			{
				return (bool)GetValue(IsTabNavigationEnabledProperty);
			}
			set
			{
				SetValue(IsTabNavigationEnabledProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of the overlay drawn behind the message box.
		/// </summary>
		/// <value>
		/// The message box overlay color.
		/// </value>
		public ColorW MessageBoxOverlay
		{
			get
			{
				return (ColorW)GetValue(MessageBoxOverlayProperty);
			}
			set
			{
				SetValue(MessageBoxOverlayProperty, value);
			}
		}

		/// <summary>
		/// Gets non owned windows
		/// </summary>
		public List<Window> Windows { get; private set; }

		/// <summary>
		/// Gets or sets the virtual keyboard.
		/// </summary>
		/// <value>
		/// The virtual keyboard.
		/// </value>
		public VirtualKeyboard VirtualKeyboard { get; set; }

		/// <summary>
		/// Initializes the <see cref="UIRoot"/> class.
		/// </summary>
		static UIRoot()
		{
			// type used for static construction
			typeOfThis = typeof(UIRoot);

			// Register common properties.
			OwnedWindowsContentProperty = DependencyProperty.Register(
					"OwnedWindowsContent",
					typeof(IEnumerable),
					typeOfThis,
						new FrameworkPropertyMetadata(
							null,
							FrameworkPropertyMetadataOptions.AffectsMeasure));

			IsTabNavigationEnabledProperty = DependencyProperty.Register(
				"IsTabNavigationEnabled",
				typeof(bool),
				typeOfThis,
					new FrameworkPropertyMetadata(
						true));

			MessageBoxOverlayProperty = DependencyProperty.Register(
				"MessageBoxOverlay",
				typeof(ColorW),
				typeOfThis,
					new FrameworkPropertyMetadata(new ColorW(0f, 0f, 0f, 0.5f)));

			// Set the DependencyObjectType for this class.
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

			DpiX = 96;
			DpiY = 96;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UIRoot"/> class.
		/// </summary>
		public UIRoot()
		{
			Rect viewport = Engine.Instance.Renderer.GetViewport();
			this.Initialize((int)viewport.Width, (int)viewport.Height);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UIRoot"/> class.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public UIRoot(int width, int height)
		{
			this.Initialize(width, height);
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize(int width, int height)
		{
			VisualTreeHelper.Instance.ClearParentCache();
			AnimationManager.Instance.Clear();

			this.Width = width / UIElement.DpiScaleX;
			this.Height = height / UIElement.DpiScaleY;

			this.Windows = new List<Window>();

			this.messageBox = MessageBox.Instance.GetWindow(this);

			this.IsTabStop = false;

			DragDrop.Instance.CreatePopup(this);
			InputManager.Current.ClearFocus();
		}

		/// <summary>
		/// Updates the input.
		/// </summary>
		/// <param name="elapsedGameTime">The elapsed game time.</param>
		public void UpdateInput(double elapsedGameTime)
		{
			InputManager.Current.Update(this, elapsedGameTime);
		}

		/// <summary>
		/// Gets UIElement on given position
		/// </summary>
		/// <param name="x">normalized x position</param>
		/// <param name="y">normalized y position</param>
		/// <returns>hit tested element</returns>
		public UIElement InputHitTest(float x, float y)
		{
			Rect viewport = Engine.Instance.Renderer.GetViewport();

			// Callers pass positions normalized to 0..1; for example x = 0.5 on a 1280 wide
			// viewport hits pixel 640.
			PointF mouse = new PointF(
				x * viewport.Width,
				y * viewport.Height);

			UIElement result = this.HitTest(mouse, true);//hit test in matrix transformed rednder info
			if (result != null)
			{
				this.HideGamepadHelp();
			}

			return result;
		}

		/// <summary>
		/// Hit test
		/// </summary>
		/// <param name="point">hit test point</param>
		/// <param name="isParentMouseOver">if set to <c>true</c> [is mouse over].</param>
		/// <returns>
		/// element or null
		/// </returns>
		internal override UIElement HitTest(PointF point, bool isParentMouseOver)
		{
			if (!this.IsHitTestVisible || this.Visibility != Visibility.Visible)
			{
				this.IsMouseOver = false;
				return null;
			}

			// RenderSize is in scaled units while the point is in pixels, so the size is scaled
			// back up before the containment test.
			this.hitTestRenderSize.Width = this.RenderSize.Width * DpiScaleX;
			this.hitTestRenderSize.Height = this.RenderSize.Height * DpiScaleY;

			if (isParentMouseOver && this.Contains(point, this.hitTestRenderSize))
			{
				this.IsMouseOver = true;
			}
			else
			{
				this.IsMouseOver = false;
			}

			bool isMouseOver = this.IsMouseOver;
			UIElement result = null;

			// A visible message box is modal: it alone is hit-tested and everything else,
			// including the virtual keyboard and popups, gets no input.
			if (this.messageBox != null && this.messageBox.Visibility == Visibility.Visible)
			{
				result = this.messageBox.HitTest(point, isMouseOver);
				return result;
			}

			if (this.VirtualKeyboard != null && this.VirtualKeyboard.Visibility == Visibility.Visible)
			{
				result = this.VirtualKeyboard.HitTest(point, isMouseOver);
			}

			// Tested after the virtual keyboard, so a popup hit overrides a keyboard hit at the
			// same point; a popup miss keeps the keyboard's result.
			if (PopupWindow != null && PopupWindow.Visibility == Visibility.Visible)
			{
				result = PopupWindow.HitTest(point, isMouseOver) ?? result;
			}

			if (result == null)
			{
				lock (windowsLockObject)
				{
					foreach (var window in this.Windows)
					{
						if (!window.IsOnTop)
						{
							continue;
						}

						// Every on-top window is tested; the last hit wins unless an active window
						// is hit, which stops the scan, so the active window takes precedence over
						// others under the same point.
						UIElement hitResult = window.HitTest(point, isMouseOver);
						if (hitResult != null)
						{
							result = hitResult;
							if (window.IsActive)
							{
								break;
							}
						}
					}
				}

				if (this.VisualTree != null && result == null)
				{
					result = this.VisualTree.HitTest(point, isMouseOver);
				}

				// A miss, or a hit on the root style's background element or on its presenter with
				// nothing to show, falls through to the windows that are not on top, so those
				// windows stay clickable behind an empty background.
				if (result == null || result.Name == RootStyle.UIRootBackgroundName
					|| (result is ContentPresenter && result.TemplatedParent == this))
				{
					lock (windowsLockObject)
					{
						foreach (var window in this.Windows)
						{
							if (!window.IsOnTop)
							{
								UIElement hitResult = window.HitTest(point, isMouseOver);
								if (hitResult != null)
								{
									result = hitResult;
									if (window.IsActive)
									{
										break;
									}
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Updates the layout.
		/// </summary>
		/// <param name="elapsedGameTime">The elapsed game time.</param>
		public void UpdateLayout(double elapsedGameTime)
		{
			// update animations
			AnimationManager.Instance.Update(elapsedGameTime);

			// ToolTipService.TickTock correction
			ToolTipService.Instance.Update(elapsedGameTime);

			// Layout repeats until a pass leaves nothing dirty, because arranging or LayoutUpdated
			// handlers can invalidate layout again; the flag is cleared at the start of each pass
			// so only changes made during the pass cause another round.
			do
			{
				ContextLayoutManager.Instance.IsLayoutDirty = false;

				// update message box
				size.Width = this.Width;
				size.Height = this.Height;
				Rect visualOffset = new Rect();

				if (this.messageBox != null && this.messageBox.Visibility == Visibility.Visible)
				{
					this.messageBox.Measure(this.size);
					visualOffset.X = this.messageBox.Left;
					visualOffset.Y = this.messageBox.Top;
					visualOffset.Size = this.messageBox.DesiredSize;
					this.messageBox.Arrange(visualOffset);
				}

				lock (windowsLockObject)
				{
					foreach (var window in this.Windows)
					{
						if (window.Visibility == Visibility.Visible)
						{
							// measure and arrange windows
							window.Measure(this.size);
							visualOffset.X = window.Left;
							visualOffset.Y = window.Top;
							visualOffset.Size = window.DesiredSize;
							window.Arrange(visualOffset);
						}
					}
				}

				if (PopupWindow != null && PopupWindow.Visibility == Visibility.Visible)
				{
					PopupWindow.Measure(this.size);
					visualOffset.X = PopupWindow.Left;
					visualOffset.Y = PopupWindow.Top;
					visualOffset.Size = PopupWindow.DesiredSize;
					PopupWindow.Arrange(visualOffset);

					// Runs after Arrange so the popup's RenderSize is current when it is clamped.
					this.CheckPopupWindowBounds();
				}

				if (this.VirtualKeyboard != null && this.VirtualKeyboard.Visibility == Visibility.Visible)
				{
					this.VirtualKeyboard.Measure(this.size);
					visualOffset.X = 0;
					// The virtual keyboard is pinned to the left edge at two thirds of the height;
					// for example a 720 high root places it at y = 480.
					visualOffset.Y = this.size.Height / 3 * 2;
					visualOffset.Size = this.VirtualKeyboard.DesiredSize;
					this.VirtualKeyboard.Arrange(visualOffset);
				}

				// measure and arrange
				this.Measure(this.size);
				// The root is arranged at the origin, whatever position an overlay left above.
				visualOffset.X = 0;
				visualOffset.Y = 0;
				visualOffset.Size = this.size;
				this.Arrange(visualOffset);

				ContextLayoutManager.Instance.FireLayoutUpdated();
			}
			while (ContextLayoutManager.Instance.IsLayoutDirty);
		}

		/// <summary>
		/// Checks the PopupWindow bounds - primitive Popup hack
		/// </summary>
		private void CheckPopupWindowBounds()
		{
			if (PopupWindow != null)
			{
				Popup popup = PopupWindow.Parent as Popup;
				// A popup without a placement target keeps its position unclamped.
				if (popup != null && popup.PlacementTarget == null)
				{
					return;
				}

				float left = PopupWindow.Left;
				// Left and top are clamped to 0 first; a popup wider or taller than the root then
				// ends up with a negative position by the right or bottom rule, which is applied
				// last.
				if (left < 0)
				{
					PopupWindow.Left = 0;
					left = 0;
				}

				float renderWidth = this.RenderSize.Width;
				float popupWidth = PopupWindow.RenderSize.Width;
				if (left + popupWidth > renderWidth)
				{
					PopupWindow.Left = renderWidth - popupWidth;
				}

				float top = PopupWindow.Top;
				if (top < 0)
				{
					PopupWindow.Top = 0;
					top = 0;
				}

				float renderHeight = this.RenderSize.Height;
				float popupHeight = PopupWindow.RenderSize.Height;

				if (top + popupHeight > renderHeight)
				{
					PopupWindow.Top = renderHeight - popupHeight;
				}
			}
		}

		/// <summary>
		/// Draws the UI
		/// </summary>
		/// <param name="elapsedGameTime">The elapsed game time.</param>
		public void Draw(double elapsedGameTime)
		{
			// The layout manager stays locked for the whole frame so other threads cannot change
			// layout while drawing; Unlock is only reached when no draw call throws.
			ContextLayoutManager.Instance.Lock();
			var opacity = this.Opacity;

			// get renderer
			Renderer renderer = Engine.Instance.Renderer;

			// start rendering
			renderer.Begin();

			// Non-top windows are drawn before the main view so they appear behind it; on-top
			// windows are collected here and drawn after it, outside the lock.
			lock (windowsLockObject)
			{
				this.windowsOnTop.Clear();
				foreach (var window in this.Windows)
				{
					if (window.IsOnTop)
					{
						this.windowsOnTop.Add(window);
						continue;
					}

					window.Draw(renderer, elapsedGameTime, opacity);
				}
			}

			this.Draw(renderer, elapsedGameTime, opacity);

			Window activeWindow = null;
			foreach (var window in this.windowsOnTop)
			{
				if (window.IsActive)
				{
					activeWindow = window;
				}
				else
				{
					window.Draw(renderer, elapsedGameTime, opacity);
				}
			}

			// The active on-top window is drawn last so it is above the other on-top windows.
			if (activeWindow != null)
			{
				activeWindow.Draw(renderer, elapsedGameTime, opacity);
			}

			if (PopupWindow != null)
			{
				PopupWindow.Draw(renderer, elapsedGameTime, opacity);
			}

			// The overlay is drawn across the whole viewport just before the message box, dimming
			// everything drawn so far but not the box or the virtual keyboard.
			if (this.messageBox != null && this.messageBox.Visibility == Visibility.Visible)
			{
				Rect viewport = renderer.GetViewport();
				renderer.Draw(
					Border.BorderTextureProperty.DefaultMetadata.DefaultValue as TextureBase,
					viewport.Location,
					viewport.Size,
					this.MessageBoxOverlay,
					false);

				this.messageBox.Draw(renderer, elapsedGameTime, opacity);
			}

			if (this.VirtualKeyboard != null)
			{
				this.VirtualKeyboard.Draw(renderer, elapsedGameTime, opacity);
			}

			// end rendering (ends spritebatch)
			renderer.End(false);
			ContextLayoutManager.Instance.Unlock();
		}

		/// <summary>
		/// process dispatched actions.
		/// </summary>
		public void ProcessDispatcherQueue()
		{
			this.Dispatcher.ProcessQueue();
		}

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="property">The property.</param>
		protected override void OnPropertyChanged(DependencyProperty property)
		{
			base.OnPropertyChanged(property);

			if (property == OwnedWindowsContentProperty)
			{
				if (this.OwnedWindowsContent != null)
				{
					this.CreateWindows();
					// Subscription is only moved when a different collection instance is set;
					// setting the same instance rebuilds windows but keeps the existing handler,
					// avoiding a double subscription.
					if (!object.ReferenceEquals(this.previousOwnedWindows, this.OwnedWindowsContent))
					{
						if (this.previousOwnedWindows != null)
						{
							this.previousOwnedWindows.CollectionChanged -= this.collection_CollectionChanged;
							this.previousOwnedWindows = null;
						}

						var notifytWindows = this.OwnedWindowsContent as INotifyCollectionChanged;
						// A collection that does not raise change notifications is built once and
						// never tracked; previousOwnedWindows then stays null.
						if (notifytWindows != null)
						{
							notifytWindows.CollectionChanged += this.collection_CollectionChanged;
							this.previousOwnedWindows = notifytWindows;
						}
					}
				}
				else
				{
					if (this.previousOwnedWindows != null)
					{
						this.previousOwnedWindows.CollectionChanged -= collection_CollectionChanged;
						this.previousOwnedWindows = null;
					}

					this.ClearWindows();
				}
			}
		}

		/// <summary>
		/// Handles the CollectionChanged event of the collection control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		private void collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var newIndex = e.NewStartingIndex;
			var oldIndex = e.OldStartingIndex;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (var newItem in e.NewItems)
					{
						this.AddWindow(newIndex, newItem);
						// An index of -1 means no position was reported, so items are appended;
						// otherwise consecutive items go to consecutive slots.
						if (newIndex != -1)
						{
							newIndex++;
						}
					}

					break;
				case NotifyCollectionChangedAction.Replace:
					// Each replaced item goes to its own window, from the starting index on.
					for (int i = 0; i < e.OldItems.Count; i++)
					{
						this.ReplaceWindow(newIndex == -1 ? newIndex : newIndex + i, e.NewItems[i]);
					}

					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (var oldItem in e.OldItems)
					{
						// Each removal shifts the list, so the next item is at the same index.
						this.RemoveWindow(oldIndex, oldItem);
					}

					break;
				case NotifyCollectionChangedAction.Reset:
					this.CreateWindows();
					break;
			}

			// Window positions and sizes come from the items, so any change forces a new measure.
			this.InvalidateMeasure();
		}

		/// <summary>
		/// Replaces the window content.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		private void ReplaceWindow(int index, object newItem)
		{
			if (index != -1)
			{
				lock (windowsLockObject)
				{
					this.Windows[index].DataContext = newItem;
					this.Windows[index].Content = newItem;
				}
			}
		}

		/// <summary>
		/// Removes the window at specific index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The old item.</param>
		private void RemoveWindow(int index, object item)
		{
			Window window = null;
			if (index != -1)
			{
				lock (windowsLockObject)
				{
					window = this.Windows[index];
				}

				VisualTreeHelper.Instance.ClearParentCache(window);

				window.Parent = null;

				lock (windowsLockObject)
				{
					this.Windows.Remove(window);
				}
			}
			else
			{
				lock (windowsLockObject)
				{
					// Without an index, a window is matched by Equals or by holding the removed
					// item as its DataContext; only the first match is removed.
					foreach (var currentWindow in this.Windows)
					{
						if (currentWindow.Equals(item) || currentWindow.DataContext == item)
						{
							window = currentWindow;
							break;
						}
					}
				}

				if (window != null)
				{
					VisualTreeHelper.Instance.ClearParentCache(window);

					window.Parent = null;
					lock (windowsLockObject)
					{
						this.Windows.Remove(window);
					}
				}
			}
		}

		/// <summary>
		/// Creates the windows.
		/// </summary>
		private void CreateWindows()
		{
			this.ClearWindows();

			foreach (var current in this.OwnedWindowsContent)
			{
				this.AddWindow(-1, current);
			}
		}

		/// <summary>
		/// Clears the windows.
		/// </summary>
		private void ClearWindows()
		{
			lock (windowsLockObject)
			{
				if (this.Windows != null)
				{
					foreach (var window in this.Windows)
					{
						VisualTreeHelper.Instance.ClearParentCache(window);
					}
				}

				// Windows is dereferenced here regardless of the null check above, so this must
				// only run after Initialize has created the list.
				this.Windows.Clear();
			}
		}

		/// <summary>
		/// Adds the window.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="windowContent">Content of the window.</param>
		private void AddWindow(int index, object windowContent)
		{
			Window window = new Window();
			window.Top = defaultWindowTop;
			window.Left = defaultWindowLeft;
			window.Width = defaultWindowWidth;
			window.Height = defaultWindowHeight;

			// Parent is set before FindResource so the template lookup can walk up to this root's
			// resources.
			window.Parent = this;

			WindowViewModel localContext = windowContent as WindowViewModel;
			if (localContext != null)
			{
				if (!string.IsNullOrEmpty(localContext.WindowTemplateResourceKey))
				{
					window.Template = window.FindResource(localContext.WindowTemplateResourceKey) as ControlTemplate;
				}
			}

			// Content and DataContext are set before the bindings, so the bindings below resolve
			// against the item; Top, Left, Width and Height are two-way so dragging or resizing
			// writes back to it.
			window.DataContext = windowContent;
			window.Content = windowContent;

			Binding bindingTitle = new Binding("Title");
			window.SetBinding(Window.TitleProperty, bindingTitle);

			Binding bindingTop = new Binding("Top");
			bindingTop.Mode = BindingMode.TwoWay;
			window.SetBinding(Window.TopProperty, bindingTop);

			Binding bindingLeft = new Binding("Left");
			bindingLeft.Mode = BindingMode.TwoWay;
			window.SetBinding(Window.LeftProperty, bindingLeft);

			Binding bindingWidth = new Binding("Width");
			bindingWidth.Mode = BindingMode.TwoWay;
			window.SetBinding(Window.WidthProperty, bindingWidth);

			Binding bindingHeight = new Binding("Height");
			bindingHeight.Mode = BindingMode.TwoWay;
			window.SetBinding(Window.HeightProperty, bindingHeight);

			Binding bindingMinWidth = new Binding("MinWidth");
			window.SetBinding(Window.MinWidthProperty, bindingMinWidth);

			Binding bindingMinHeight = new Binding("MinHeight");
			window.SetBinding(Window.MinHeightProperty, bindingMinHeight);

			Binding bindingOpacity = new Binding("Opacity");
			window.SetBinding(Window.OpacityProperty, bindingOpacity);

			Binding bindingIsVisible = new Binding("IsVisible");
			window.SetBinding(Window.VisibilityProperty, bindingIsVisible);

			Binding bindingIsHitTestVisible = new Binding("IsHitTestVisible");
			window.SetBinding(Window.IsHitTestVisibleProperty, bindingIsHitTestVisible);

			Binding bindingIsOnTop = new Binding("IsOnTop");
			window.SetBinding(Window.IsOnTopProperty, bindingIsOnTop);

			Binding bindingCanResize = new Binding("CanResize");
			window.SetBinding(Window.CanResizeProperty, bindingCanResize);

			// The defaults above remain only where the item lacks a matching property for the
			// binding.
			if (index == -1)
			{
				lock (windowsLockObject)
				{
					this.Windows.Add(window);
				}
			}
			else
			{
				lock (windowsLockObject)
				{
					this.Windows.Insert(index, window);
				}
			}
		}

		/// <summary>
		/// Resizes the specified width.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void Resize(int width, int height)
		{
			// Width and height are given in pixels and stored in scaled units; for example 1920 at
			// a scale of 1.5 gives 1280.
			this.Width = width / DpiScaleX;
			this.Height = height / DpiScaleY;

			if (!Engine.Instance.Renderer.IsFullScreen)
			{
				Engine.Instance.Renderer.ResetNativeSize();
			}

			VisualTreeHelper.Instance.InvalidateMeasure(this);
		}

		/// <summary>
		/// Called when KeyDown is not handled and
		/// when a key is released while focus is on this element.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// this should be last option. Some control might have implemented shortcut, so we give preference for those
			if (e.Handled)
			{
				return;
			}

			// TAB navigation
			if (this.IsTabNavigationEnabled)
			{
				var previousFocused = InputManager.Current.FocusedElement;
				if (Keyboard.Modifiers == ModifierKeys.None)
				{
					if (e.Key == KeyCode.Tab || e.Key == KeyCode.Down || e.Key == KeyCode.Right)
					{
						// The argument restricts navigation while the message box is shown,
						// keeping focus inside the modal box.
						InputManager.Current.NavigateTabNext(this.messageBox.Visibility == Visibility.Visible);
						if (!object.ReferenceEquals(previousFocused, InputManager.Current.FocusedElement))
						{
							PlaySoundOnChangedFocus(InputManager.Current.FocusedElement);
						}
					}
					else if (e.Key == KeyCode.Up || e.Key == KeyCode.Left)
					{
						InputManager.Current.NavigateTabPrevious(this.messageBox.Visibility == Visibility.Visible);
						if (!object.ReferenceEquals(previousFocused, InputManager.Current.FocusedElement))
						{
							PlaySoundOnChangedFocus(InputManager.Current.FocusedElement);
						}
					}
				}
				else if (Keyboard.Modifiers == ModifierKeys.Shift)
				{
					if (e.Key == KeyCode.Tab)
					{
						InputManager.Current.NavigateTabPrevious(this.messageBox.Visibility == Visibility.Visible);
						if (!object.ReferenceEquals(previousFocused, InputManager.Current.FocusedElement))
						{
							PlaySoundOnChangedFocus(InputManager.Current.FocusedElement);
						}
					}
				}

				this.HideGamepadHelp();
			}
		}

		private void HideGamepadHelp()
		{
			if (currentGamepadHelpTarget != null)
			{
				currentGamepadHelpTarget.Visibility = Visibility.Collapsed;
				currentGamepadHelpTarget = null;
			}
		}

		// triggers onfocus sound
		private void PlaySoundOnChangedFocus(DependencyObject newFocusedElement)
		{
			if (newFocusedElement == null)
			{
				return;
			}

			if (SoundManager.GetIsSoundEnabled(newFocusedElement))
			{
				SoundManager.Instance.PlaySoundSource(newFocusedElement, SoundType.FocusChanged);
			}
		}

		/// <summary>
		/// Called when [gamepad move].
		/// </summary>
		/// <param name="e">The <see cref="GamepadMoveEventArgs"/> instance containing the event data.</param>
		protected override void OnGamepadMove(object sender, GamepadMoveEventArgs e)
		{
			base.OnGamepadMove(sender, e);

			if (e.Handled || !this.IsTabNavigationEnabled)
			{
				return;
			}

			var previousFocused = InputManager.Current.FocusedElement;
			if (previousFocused == null)
			{
				// With nothing focused, directions map to plain next and previous tab order: down
				// or right goes forward, up or left goes back.
				OnGamepadMoveOld(e);
			}
			else
			{
				bool dpad = e.MoveInput == GamepadInput.DPad;
				// While the stick stays beyond the zone from an earlier event, it is ignored, so
				// holding it moves focus once; it must return inside the zone before moving again.
				bool leftStick = !thumbStickActive && e.MoveInput == GamepadInput.LeftThumbStick;

				// D-pad directions are compared exactly with unit vectors, so diagonals move
				// nothing; Y = -1 means down here.
				bool moveDown = dpad && (e.MoveVector.X == 0 && e.MoveVector.Y == -1);
				moveDown |= leftStick && e.MoveVector.Y < -thumbStickZone;

				bool moveRight = dpad && (e.MoveVector.X == 1 && e.MoveVector.Y == 0);
				moveRight |= leftStick && e.MoveVector.X > thumbStickZone;

				bool moveUp = dpad && (e.MoveVector.X == 0 && e.MoveVector.Y == 1);
				moveUp |= leftStick && e.MoveVector.Y > thumbStickZone;

				bool moveLeft = dpad && (e.MoveVector.X == -1 && e.MoveVector.Y == 0);
				moveLeft |= leftStick && e.MoveVector.X < -thumbStickZone;

				// get index by context help
				int nextIndex = -1;
				if (moveDown)
				{
					nextIndex = GamepadHelp.GetTabIndexDown(previousFocused);
				}
				else if (moveRight)
				{
					nextIndex = GamepadHelp.GetTabIndexRight(previousFocused);
				}
				else if (moveUp)
				{
					nextIndex = GamepadHelp.GetTabIndexUp(previousFocused);
				}
				else if (moveLeft)
				{
					nextIndex = GamepadHelp.GetTabIndexLeft(previousFocused);
				}

				// A direction with no tab index set for it (-1) leaves focus where it is.
				if ((moveDown || moveLeft || moveRight || moveUp) && nextIndex != -1)
				{
					InputManager.Current.NavigateTabIndex(nextIndex, this.messageBox.Visibility == Visibility.Visible);
					// The focused element is marked as under the mouse so hover visuals follow
					// gamepad focus.
					InputManager.Current.MouseDevice.MouseOverElement = InputManager.Current.FocusedElement;
					this.ShowGamepadHelp(InputManager.Current.FocusedElement);
					if (!object.ReferenceEquals(previousFocused, InputManager.Current.FocusedElement))
					{
						PlaySoundOnChangedFocus(InputManager.Current.FocusedElement);
					}

					// setup the repeat for the dpad
					// some attached controls may not support disabling repeats, so we do it manually
					if (e.MoveInput == GamepadInput.DPad && e.InputListener != null)
					{
						// Repeat starts after a 400 delay and then fires every 25, matching the
						// listener's units.
						e.InputListener.EnableRepeat(400, 25);
					}
				}
			}

			// Recorded after handling so the next event knows whether the stick was already past
			// the zone.
			this.thumbStickActive = e.MoveInput == GamepadInput.LeftThumbStick && 
									(e.MoveVector.X > thumbStickZone || e.MoveVector.X < -thumbStickZone ||
									 e.MoveVector.Y > thumbStickZone || e.MoveVector.Y < -thumbStickZone);
		}

		private void OnGamepadMoveOld(GamepadMoveEventArgs e) 
		{
			bool dpad = e.MoveInput == GamepadInput.DPad;
			bool leftStick = !thumbStickActive && e.MoveInput == GamepadInput.LeftThumbStick;

			var moveNext = dpad &&
				((e.MoveVector.X == 0 && e.MoveVector.Y == -1) || (e.MoveVector.X == 1 && e.MoveVector.Y == 0));
			moveNext |= leftStick && (e.MoveVector.Y < -thumbStickZone || e.MoveVector.X > thumbStickZone);

			var movePrevious = dpad &&
				((e.MoveVector.X == 0 && e.MoveVector.Y == 1) || (e.MoveVector.X == -1 && e.MoveVector.Y == 0));
			movePrevious |= leftStick && (e.MoveVector.Y > thumbStickZone || e.MoveVector.X < -thumbStickZone);

			if (moveNext)
			{
				InputManager.Current.NavigateTabNext(this.messageBox.Visibility == Visibility.Visible);

				if (InputManager.Current.FocusedElement != null)
				{
					InputManager.Current.MouseDevice.MouseOverElement = InputManager.Current.FocusedElement;
					this.ShowGamepadHelp(InputManager.Current.FocusedElement);
				}
			}
			else if (movePrevious)
			{
				InputManager.Current.NavigateTabPrevious(this.messageBox.Visibility == Visibility.Visible);

				if (InputManager.Current.FocusedElement != null)
				{
					InputManager.Current.MouseDevice.MouseOverElement = InputManager.Current.FocusedElement;
					this.ShowGamepadHelp(InputManager.Current.FocusedElement);
				}
			}

			if ((moveNext || movePrevious) && dpad)
			{
				if (e.InputListener != null)
				{
					e.InputListener.EnableRepeat(400, 25);
				}
			}
		}

		/// <summary>
		/// Show default and gamepad specific help dialog
		/// </summary>
		/// <param name="element"></param>
		public void ShowGamepadHelp(UIElement element)
		{
			UIElement target;

			if (element == null)
			{
				return;
			}

			// getting help from focused element
			target = GamepadHelp.GetTarget(element);

			if (target == null)
			{
				string targetName = GamepadHelp.GetTargetName(element);
				if (!string.IsNullOrEmpty(targetName))
				{
					// The target found by name is cached on the element so the tree is searched
					// only once; a name that matches nothing caches null and the search repeats
					// next time.
					target = VisualTreeHelper.Instance.FindElementByName(this, targetName);
					GamepadHelp.SetTarget(element, target);
				}
			}

			if (target != null)
			{
				target.Visibility = Visibility.Visible;
			}

			// collapse currently shown help
			if (currentGamepadHelpTarget != null && currentGamepadHelpTarget != target)
			{
				currentGamepadHelpTarget.Visibility = Visibility.Collapsed;
			}

			currentGamepadHelpTarget = target;
		}
	}
}
