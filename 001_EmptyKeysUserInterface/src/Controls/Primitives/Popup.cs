using EmptyKeys.UserInterface.Input;
using System;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// Represents a popup that can contain any content and optionally be opened as a separate window.
	/// </summary>
	public class Popup : UIElement
	{
		#region Fields

		private static readonly Type typeOfThis = typeof(Popup);
		private static DependencyObjectType dependencyType;

		/// <summary>
		/// Gets or sets the content of the popup.
		/// </summary>
		/// <value>The content of the popup.</value>
		public UIElement Child
		{
			get
			{
				return (UIElement)GetValue(ChildProperty);
			}
			set
			{
				SetValue(ChildProperty, value);
			}
		}

		/// <summary>Identifies the Popup.Child dependency property.</summary>
		public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child",
			typeof(UIElement), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None,
			new PropertyChangedCallback(OnChildChanged)));

		/// <summary>
		/// Keeps an already-created window in step with Child; before the first open there is no
		/// window, and CreateWindow picks up Child itself.
		/// </summary>
		private static void OnChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var contentElement = e.NewValue as UIElement;
			var popup = d as Popup;
			if (popup.PopupWindow != null)
			{
				popup.PopupWindow.Content = contentElement;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [popup is open].
		/// </summary>
		/// <value><c>true</c> if [popup is open]; otherwise, <c>false</c>.</value>
		public bool IsOpen
		{
			get
			{
				return (bool)GetValue(IsOpenProperty);
			}
			set
			{
				SetValue(IsOpenProperty, value);
			}
		}

		/// <summary>Identifies the Popup.IsOpen dependency property.</summary>
		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen",
			typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			new PropertyChangedCallback(OnIsOpenChanged)));

		/// <summary>
		/// Does nothing while the popup is disabled, so setting IsOpen then neither opens nor
		/// closes the window, and the property and the window can disagree until the next change.
		/// </summary>
		private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var thisPopup = d as Popup;
			if (thisPopup.IsEnabled)
			{
				// The window's visibility, not the old property value, counts as the current
				// state, so a repeated true or false leaves the window alone and raises no event.
				bool oldIsOpen = thisPopup.PopupWindow != null && thisPopup.PopupWindow.Visibility == Visibility.Visible;
				bool newIsOpen = (bool)e.NewValue;
				if (newIsOpen != oldIsOpen)
				{
					if (newIsOpen)
					{
						if (thisPopup.PopupWindow == null)
						{
							thisPopup.CreateWindow();
						}

						// Only one popup window is registered on the root at a time; opening this
						// popup replaces any other.
						if (UIRoot.PopupWindow != thisPopup.PopupWindow)
						{
							UIRoot.PopupWindow = thisPopup.PopupWindow;
						}

						// Parent is cleared around the visibility change and then restored, so the
						// visibility is set while the window is detached from this popup.
						thisPopup.PopupWindow.Parent = null;
						thisPopup.PopupWindow.Visibility = Visibility.Visible;
						thisPopup.PopupWindow.Parent = thisPopup;

						// Position is worked out again on every open, because the target or the
						// pointer may have moved since the window was created. Like CreateWindow, it
						// places by RenderSize, since MeasureOverride always gives 0x0.
						if (thisPopup.IsStandalone)
						{
							thisPopup.ProcessPlacement(thisPopup.RenderSize);
							thisPopup.UpdatePosition(thisPopup.PlacementTarget, thisPopup.Placement);
						}

						thisPopup.OnOpened();
					}
					else if (thisPopup.PopupWindow != null)
					{
						// Closing collapses the window but keeps it, so opening again reuses the
						// same window and content.
						thisPopup.PopupWindow.Parent = null;
						thisPopup.PopupWindow.Visibility = Visibility.Collapsed;
						thisPopup.PopupWindow.Parent = thisPopup;
						thisPopup.OnClosed();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the placement of popup.
		/// </summary>
		/// <value>The placement.</value>
		public PlacementMode Placement
		{
			get
			{
				return (PlacementMode)GetValue(PlacementProperty);
			}
			set
			{
				SetValue(PlacementProperty, value);
			}
		}

		/// <summary>Identifies the Popup.Placement dependency property.</summary>
		public static readonly DependencyProperty PlacementProperty = DependencyProperty.Register("Placement",
			typeof(PlacementMode), typeOfThis, new FrameworkPropertyMetadata(PlacementMode.Bottom,
			FrameworkPropertyMetadataOptions.None,
			new PropertyChangedCallback(OnPlacementChanged)));

		private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var pop = d as Popup;
			pop.InvalidateArrange();
		}

		/// <summary>
		/// Gets or sets the vertical offset of the popup.
		/// </summary>
		/// <value>The vertical offset.</value>
		public float VerticalOffset
		{
			get
			{
				return (float)GetValue(VerticalOffsetProperty);
			}
			set
			{
				SetValue(VerticalOffsetProperty, value);
			}
		}

		/// <summary>Identifies the Popup.VerticalOffset dependency property.</summary>
		public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset",
			typeof(float), typeOfThis, new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Gets or sets the horizontal offset of the popup.
		/// </summary>
		/// <value>The horizontal offset.</value>
		public float HorizontalOffset
		{
			get
			{
				return (float)GetValue(HorizontalOffsetProperty);
			}
			set
			{
				SetValue(HorizontalOffsetProperty, value);
			}
		}

		/// <summary>Identifies the Popup.HorizontalOffset dependency property.</summary>
		public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset",
			typeof(float), typeOfThis, new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Gets or sets the placement target.
		/// </summary>
		/// <value>The placement target.</value>
		public UIElement PlacementTarget
		{
			get
			{
				return (UIElement)GetValue(PlacementTargetProperty);
			}
			set
			{
				SetValue(PlacementTargetProperty, value);
			}
		}

		/// <summary>Identifies the Popup.PlacementTarget dependency property.</summary>
		public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register("PlacementTarget",
			typeof(UIElement), typeOfThis, new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Occurs when [opened].
		/// </summary>
		public event EventHandler Opened;

		/// <summary>
		/// Occurs when [closed].
		/// </summary>
		public event EventHandler Closed;

		#endregion Fields

		#region Properties

		internal Window PopupWindow { get; set; }

		internal bool IsStandalone { get; set; }

		#endregion Properties

		static Popup()
		{
			dependencyType = EmptyKeys.UserInterface.DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Popup" /> class.
		/// </summary>
		public Popup()
		{
			IsStandalone = true;
		}

		#region Methods

		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements and determines a size.
		/// </summary>
		/// <param name="availableSize">The available size (float.X or float.Y can be infinity, which indicates that the container will size to whatever content is needed).</param>
		/// <returns>
		/// The Size that represents the desired size of the element.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// The popup takes no layout space of its own; its content is measured inside the
			// separate window.
			return new Size();
		}

		/// <summary>
		/// Sets Top and Left relative to the popup, from size and the offsets; UpdatePosition then
		/// adds the target or pointer position. For Bottom with a size of 100 by 20 and a
		/// VerticalOffset of 5, Top is 25 and Left is HorizontalOffset.
		/// </summary>
		internal void ProcessPlacement(Size size)
		{
			switch (Placement)
			{
				case PlacementMode.Relative:
				{
					PopupWindow.Top = VerticalOffset;
					PopupWindow.Left = HorizontalOffset;
				}
				break;

				case PlacementMode.Top:
				{
					// Top placement uses the window's own Height rather than size, so it depends
					// on that Height already being set.
					PopupWindow.Top = -PopupWindow.Height + VerticalOffset;
					PopupWindow.Left = HorizontalOffset;
				}
				break;

				case PlacementMode.Bottom:
				{
					PopupWindow.Top = size.Height + VerticalOffset;
					PopupWindow.Left = HorizontalOffset;
				}
				break;

				case PlacementMode.Left:
				{
					PopupWindow.Top = VerticalOffset;
					PopupWindow.Left = -size.Width + HorizontalOffset;
				}
				break;

				case PlacementMode.Right:
				{
					PopupWindow.Top = VerticalOffset;
					PopupWindow.Left = size.Width + HorizontalOffset;
				}
				break;

				case PlacementMode.Mouse:
				{
					// Mouse placement ignores both offsets.
					PopupWindow.Top = 0.0f;
					PopupWindow.Left = -size.Width;
				}
				break;

				case PlacementMode.MousePoint:
				{
					PopupWindow.Top = VerticalOffset;
					PopupWindow.Left = -size.Width + HorizontalOffset;
				}
				break;

				// Unlisted modes leave Top and Left as they are.
				default:
				break;
			}
		}

		/// <summary>
		/// Adds to Top and Left instead of setting them, so ProcessPlacement must run first, or the
		/// offsets add up on each call.
		/// </summary>
		internal void UpdatePosition(UIElement target, PlacementMode placement)
		{
			if (PopupWindow == null)
			{
				return;
			}

			if (placement == PlacementMode.MousePoint || placement == PlacementMode.Mouse)
			{
				PointF mousePos;
				// A standalone popup takes the pointer relative to itself; otherwise it uses the
				// position the mouse device gives with no element.
				if (IsStandalone)
				{
					mousePos = InputManager.Current.MouseDevice.GetPosition(this);
				}
				else
				{
					mousePos = InputManager.Current.MouseDevice.GetPosition();
				}

				// The pointer position is divided by the DPI scale to turn it into layout units.
				PopupWindow.Left += mousePos.X / DpiScaleX;
				PopupWindow.Top += mousePos.Y / DpiScaleY;
			}
			else if (target != null)
			{
				PopupWindow.Left += target.VisualPosition.X;
				PopupWindow.Top += target.VisualPosition.Y;
			}
		}

		#region Event management

		/// <summary>
		/// Called when [opened].
		/// </summary>
		protected virtual void OnOpened()
		{
			if (Opened != null)
			{
				Opened(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called when [closed].
		/// </summary>
		protected virtual void OnClosed()
		{
			if (Closed != null)
			{
				Closed(this, EventArgs.Empty);
			}
		}

		private void CreateWindow()
		{
			ControlTemplate ctrlTemplate = new ControlTemplate(typeof(Window), CreateWindowTemplate);
			PopupWindow = new Window();
			// A popup with the combo-box popup template name matches the popup's own width and is
			// as tall as MaxHeight.
			if (Name.Equals(ComboBox.PopupTemplateName))
			{
				PopupWindow.Width = ActualWidth;
				PopupWindow.Height = MaxHeight;
			}

			ProcessPlacement(RenderSize);
			PopupWindow.Parent = this;
			PopupWindow.Template = ctrlTemplate;
			PopupWindow.Content = Child;
			// A tooltip window sizes to its content with a 10 by 10 minimum and takes no hit
			// testing, so it does not capture pointer input.
			if (Child is ToolTip)
			{
				PopupWindow.MinHeight = 10;
				PopupWindow.MinWidth = 10;
				PopupWindow.Height = float.NaN;
				PopupWindow.Width = float.NaN;
				PopupWindow.IsHitTestVisible = false;
			}

			UIRoot.PopupWindow = PopupWindow;
		}

		private static UIElement CreateWindowTemplate(UIElement parent)
		{
			// The template shows the window's Content through a binding, so later Content changes
			// from OnChildChanged appear without a rebuild.
			ContentPresenter contentPres = new ContentPresenter { Parent = parent };
			Data.Binding contentPresBinding = new Data.Binding("Content");
			contentPresBinding.Source = parent;
			contentPres.SetBinding(ContentPresenter.ContentProperty, contentPresBinding);
			contentPres.Name = "PART_WindowContent";
			return contentPres;
		}

		#endregion Event management
		#endregion Methods
	}
}
