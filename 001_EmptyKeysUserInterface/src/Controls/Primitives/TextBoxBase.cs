/*
 * Implements the shared editing behaviour of a text box on top of a TextEditor and an UndoManager,
 * and draws the selection highlight and a blinking caret itself. OnApplyTemplate must run first:
 * it finds the templated ScrollViewer, and until then scrolling, caret placement and drawing of
 * the caret and selection are skipped. Keyboard, mouse and touch handlers move the caret through
 * the TextEditor, adjust the selection through UpdateSelection and reset the blink counter. The
 * editor's TextContainerChanged event scrolls the viewer so the caret stays visible. OnDraw reads
 * the caret offset those paths write on each frame.
 */
using System;
using System.Linq;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Documents;

namespace EmptyKeys.UserInterface.Controls.Primitives
{
	/// <summary>
	/// The only constructor is internal, so only types in this assembly can derive from it.
	/// </summary>
	public abstract class TextBoxBase : Control
	{
		/// <summary>
		/// OnApplyTemplate looks up a template part by this name. If the template has no
		/// ScrollViewer with this name, ScrollViewer stays null.
		/// </summary>
		public const string ContentElementName = "PART_ScrollViewer";

		private static readonly Type typeOfThis;
		private static DependencyObjectType dependencyType;
		
		/// <summary>
		/// Caret position in content coordinates. The scroll logic, UpdatePositions and OnTouchDown
		/// write it, and OnDraw reads it to place the caret.
		/// </summary>
		private PointF caretVisualOffset;
		private PointF caretPosition;
		private Size caretRenderSize;
		/// <summary>
		/// Counts draw frames while the control is focused. The caret is drawn for values 0 to 29
		/// and hidden for 30 to 60, then the count wraps to 0, so it shows for 30 of every 61
		/// frames. Any input sets it to 0, so the caret appears at once.
		/// </summary>
		private int caretFrameCounter;
		/// <summary>
		/// Cached inverted-background brushes for the caret and the selection. OnDraw replaces one
		/// only when the background colour it was built from changes, so it does not allocate a
		/// brush every frame.
		/// </summary>
		private SolidColorBrush invertCaretBrush;
		private SolidColorBrush invertSelectionBrush;
		private PointF selectionStartVisualOffset;
		private PointF selectionEndVisualOffset;
		private PointF selectionPosition;
		private Size selectionRenderSize;
		/// <summary>
		/// True while a left-button drag that began in this control is in progress. Mouse up, lost
		/// focus, or a move with the button released clears it.
		/// </summary>
		private bool mouseSelectMode;
		/// <summary>
		/// Set after a double click's SelectAll. While it is set, UpdatePositions leaves the
		/// selection as it is instead of collapsing it to the caret. The end of OnMouseDown clears
		/// it.
		/// </summary>
		private bool mouseDoubleClickMode;
		

		/// <summary>
		/// Registered with Inherits, so descendants pick up the value. Here it stops mouse
		/// selection and touch caret placement, but OnKeyDown does not check it.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty;
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;
		public static readonly DependencyProperty CaretBrushProperty;
		public static readonly DependencyProperty TextAlignmentProperty;
		public static readonly DependencyProperty SelectionBrushProperty;
		public static readonly DependencyProperty SelectionOpacityProperty;
		public static readonly DependencyProperty IsUndoEnabledProperty;
		public static readonly DependencyProperty UndoLimitProperty;

		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}				

		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
			set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
		}

		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
			set { SetValue(VerticalScrollBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Copies a visibility change to the ScrollViewer's matching property. Any other property
		/// key passes through as it is. An UnsetValue clears the viewer's local value so its own
		/// default applies again. Nothing happens before the template has supplied a ScrollViewer.
		/// </summary>
		private static void OnScrollViewerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TextBoxBase textBoxBase = d as TextBoxBase;

			if (textBoxBase != null)
			{
				if (textBoxBase.ScrollViewer != null)
				{
					DependencyProperty dp = e.Property;
					if (e.Property == TextBoxBase.HorizontalScrollBarVisibilityProperty)
					{
						dp = ScrollViewer.HorizontalScrollBarVisibilityProperty;
					}
					else if (e.Property == TextBoxBase.VerticalScrollBarVisibilityProperty)
					{
						dp = ScrollViewer.VerticalScrollBarVisibilityProperty;
					}

					object newValue = e.NewValue;
					if (newValue != DependencyProperty.UnsetValue)
					{
						textBoxBase.ScrollViewer.SetValue(dp, newValue);
					}
					else
					{
						textBoxBase.ScrollViewer.ClearValue(dp);
					}
				}
			}
		}

		public Brush CaretBrush
		{
			get { return (Brush)GetValue(CaretBrushProperty); }
			set { SetValue(CaretBrushProperty, value); }
		}

		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		public Brush SelectionBrush
		{
			get { return (Brush)GetValue(SelectionBrushProperty); }
			set { SetValue(SelectionBrushProperty, value); }
		}

		public float SelectionOpacity
		{
			get { return (float)GetValue(SelectionOpacityProperty); }
			set { SetValue(SelectionOpacityProperty, value); }
		}

		/// <summary>
		/// A null new value is ignored; otherwise ChangeUndoEnabled applies it.
		/// </summary>
		private static void OnIsUndoEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TextBoxBase textBoxBase = d as TextBoxBase;

			if (textBoxBase != null)
			{
				if (e.NewValue != null)
				{
					textBoxBase.ChangeUndoEnabled((bool)e.NewValue);
				}
			}
		}		

		public bool IsUndoEnabled
		{
			get { return (bool)GetValue(IsUndoEnabledProperty); }
			set { SetValue(IsUndoEnabledProperty, value); }
		}

		/// <summary>
		/// The raw object is passed on so ChangeUndoLimit can map UnsetValue itself.
		/// </summary>
		private static void OnUndoLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TextBoxBase textBoxBase = d as TextBoxBase;

			if (textBoxBase != null)
			{
				if (e.NewValue != null)
				{
					textBoxBase.ChangeUndoLimit(e.NewValue);
				}
			}
		}

		public int UndoLimit
		{
			get { return (int)GetValue(UndoLimitProperty); }
			set { SetValue(UndoLimitProperty, value); }
		}		
	
		/// <summary>
		/// This property and the extent, viewport and offset properties below report 0 while there
		/// is no ScrollViewer. The scroll and draw arithmetic then works with zeros.
		/// </summary>
		public float ExtentWidth
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.ExtentWidth;
			}
		}

		public float ExtentHeight
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.ExtentHeight;
			}
		}
		
		public float ViewportWidth
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.ViewportWidth;
			}
		}

		public float ViewportHeight
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.ViewportHeight;
			}
		}
		
		public float HorizontalOffset
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.HorizontalOffset;
			}
		}
		
		public float VerticalOffset
		{
			get
			{
				if (this.ScrollViewer == null)
				{
					return 0;
				}

				return this.ScrollViewer.VerticalOffset;
			}
		}

		/// <summary>
		/// Only OnApplyTemplate assigns ScrollViewer; Initialize creates TextEditor and
		/// UndoManager.
		/// </summary>
		internal ScrollViewer ScrollViewer { get; private set; }
		internal TextEditor TextEditor { get; private set; }
		internal UndoManager<TextEditor> UndoManager { get; private set; }
		

		/// <summary>
		/// Defaults are Hidden scroll bars, Left alignment (which affects arrange), a selection
		/// opacity of 0.4, undo enabled and an undo limit of -1. Of these properties, only
		/// IsReadOnly inherits.
		/// </summary>
		static TextBoxBase()
		{
			typeOfThis = typeof(TextBoxBase);

			IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeOfThis,
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnIsReadOnlyChanged));
						
			HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility",
					typeof(ScrollBarVisibility), typeOfThis, new FrameworkPropertyMetadata(ScrollBarVisibility.Hidden,
					FrameworkPropertyMetadataOptions.None, OnScrollViewerPropertyChanged));
					
			VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility",
					typeof(ScrollBarVisibility), typeOfThis, new FrameworkPropertyMetadata(ScrollBarVisibility.Hidden,
					FrameworkPropertyMetadataOptions.None, OnScrollViewerPropertyChanged));

			CaretBrushProperty = DependencyProperty.Register("CaretBrush", typeof(Brush), typeOfThis, new FrameworkPropertyMetadata(null));
			TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeOfThis,
					new FrameworkPropertyMetadata(TextAlignment.Left, FrameworkPropertyMetadataOptions.AffectsArrange));
			SelectionBrushProperty = DependencyProperty.Register("SelectionBrush", typeof(EmptyKeys.UserInterface.Media.Brush),
				typeOfThis, new FrameworkPropertyMetadata(null));
			SelectionOpacityProperty = DependencyProperty.Register("SelectionOpacity", typeof(float),
				typeOfThis, new FrameworkPropertyMetadata(0.4f));		

			IsUndoEnabledProperty = DependencyProperty.Register("IsUndoEnabled", typeof(bool), typeOfThis,
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.None, OnIsUndoEnabledChanged));
			UndoLimitProperty = DependencyProperty.Register("UndoLimit", typeof(int), typeOfThis, 
				new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.None, OnUndoLimitChanged));

			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		internal TextBoxBase()
		{
			Initialize();
		}

		/// <summary>
		/// The editor must exist before the UndoManager that wraps it. UndoLimit and IsUndoEnabled
		/// are read once here. Later changes reach the manager only through the property-changed
		/// callbacks.
		/// </summary>
		internal void Initialize()
		{
			TextEditor = new TextEditor(this);
			TextEditor.TextContainerChanged += OnTextContainerChanged;
			UndoManager = new UndoManager<TextEditor>(TextEditor, UndoLimit);
			UndoManager.IsEnabled = IsUndoEnabled;
		}

		internal virtual void OnTextContainerChanged(object sender, EventArgs e)
		{
			if (this.ScrollViewer != null)
			{
				// Scroll Content Presenter in such a way that the caret is always in the viewport horizontal bounds.
				if (this.TextEditor != null)
				{
					// Obtain visual offset with respect to viewport to check if the caret is within the horizontal bounds.
					this.caretVisualOffset = TextEditor.GetCaretVisualOffset(DpiScaleX, DpiScaleY);

					// viewportWidth equals to the viewport width minus horizontal padding
					float viewportWidth = (float)Math.Floor(this.ScrollViewer.ViewportWidth -
						(this.ScrollViewer.Padding.Left + this.ScrollViewer.Padding.Right));

					// Center and Justify never scroll here; only Left and Right keep the caret in
					// view.
					switch (this.TextAlignment)
					{
						case TextAlignment.Center:
						case TextAlignment.Justify:
							break;
						case TextAlignment.Left:
							// For example, with viewportWidth 100, HorizontalOffset 0 and caret X
							// 130, offsetDiff is 130, so the view scrolls to 30 and the caret sits
							// on the right edge. A caret at X 20 with offset 30 scrolls to 20,
							// which puts it on the left edge.
							float offsetDiff = this.caretVisualOffset.X - this.HorizontalOffset;
							if (offsetDiff > viewportWidth)
							{
								float scrollOffset = this.caretVisualOffset.X - viewportWidth;
								this.ScrollViewer.ScrollToHorizontalOffset(scrollOffset);
							}

							if (this.caretVisualOffset.X < this.HorizontalOffset)
							{
								this.ScrollViewer.ScrollToHorizontalOffset(this.caretVisualOffset.X);
							}
							break;
						// With Right alignment, a caret left of the view scrolls to the caret. If
						// the content is wider than the view and the caret is past extent minus
						// viewport, the view scrolls to that maximum. For example, extent 250,
						// viewport 100 and caret 200 give an offset of 150.
						case TextAlignment.Right:
							if (this.caretVisualOffset.X < this.HorizontalOffset)
							{
								this.ScrollViewer.ScrollToHorizontalOffset(this.caretVisualOffset.X);
							}
							else if (this.ExtentWidth > viewportWidth
								&& this.caretVisualOffset.X > (this.ExtentWidth - viewportWidth))
							{
								this.ScrollViewer.ScrollToHorizontalOffset(this.ExtentWidth - viewportWidth);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Disabling clears the history only when undo was enabled, so undo that is turned back on
		/// starts empty.
		/// </summary>
		private void ChangeUndoEnabled(bool enabled)
		{
			if (this.UndoManager != null)
			{
				if (!enabled
					&& this.UndoManager.IsEnabled)
				{
					this.UndoManager.Clear();
				}
				this.UndoManager.IsEnabled = enabled;
			}
		}

		/// <summary>
		/// Null or UnsetValue maps to -1, the same value as the registered default.
		/// </summary>
		private void ChangeUndoLimit(object limitValue)
		{
			int limit;
			if (this.UndoManager != null)
			{
				if (limitValue != null
					&& limitValue != DependencyProperty.UnsetValue)
				{
					limit = (int)limitValue;
				}
				else
				{
					limit = -1;
				}
				this.UndoManager.UndoLimit = limit;
			}
		}

		/// <summary>
		/// Detaching from the previous viewer first keeps a re-templated control from holding a
		/// handler on the old ScrollViewer.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (this.ScrollViewer != null)
			{
				this.ScrollViewer.ScrollChanged -= OnScrollChanged;
			}

			// The result is null if the part is missing or is not a ScrollViewer, and the setup
			// below is then skipped.
			this.ScrollViewer = StyleHelper.FindNameInTemplateContent(
				this, TextBoxBase.ContentElementName, this.Template) as ScrollViewer;

			if (this.ScrollViewer != null)
			{
				this.ScrollViewer.ScrollChanged += OnScrollChanged;

				// setup scroll visibility        
				OnScrollViewerPropertyChanged(this, new DependencyPropertyChangedEventArgs(
						this.GetValue(HorizontalScrollBarVisibilityProperty), null, 
						EmptyKeys.UserInterface.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty));
				OnScrollViewerPropertyChanged(this, new DependencyPropertyChangedEventArgs(
					this.GetValue(VerticalScrollBarVisibilityProperty), null,
					EmptyKeys.UserInterface.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty));

				// setup scroll padding
				OnScrollViewerPropertyChanged(this, new DependencyPropertyChangedEventArgs(
					this.GetValue(Control.PaddingProperty), null,
					Control.PaddingProperty));
			}
		}

		public void SelectAll()
		{
			if (this.TextEditor != null)
			{
				this.TextEditor.SelectAll();
			}
		}

		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{

		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
			{
				return;
			}

			// Tab never reaches the editor and plays no sound.
			if (e.Key == KeyCode.Tab)
			{
				return;
			}

			if (this.TextEditor != null)
			{
				// The Alt, Control and Shift keys, CapsLock and the Windows keys play no keystroke
				// sound. The editor still receives them below.
				if (e.Key == KeyCode.LeftAlt || e.Key == KeyCode.RightAlt ||
					e.Key == KeyCode.RightControl || e.Key == KeyCode.LeftControl ||
					e.Key == KeyCode.LeftShift || e.Key == KeyCode.RightShift ||
					e.Key == KeyCode.CapsLock || e.Key == KeyCode.LWin ||
					e.Key == KeyCode.RWin)
				{
					// no sound for meta keys
				}
				else
				{
					if (SoundManager.GetIsSoundEnabled(this))
					{
						SoundManager.Instance.PlaySoundSource(this, SoundType.TextBoxKeyPress);
					}
				}

				// The UndoManager is passed in so the editor can record the edit it applies.
				TextEditor.OnKeyDown(e, this.UndoManager);

				// With Shift held, only Left, Right, Home and End extend the selection from its
				// anchor. With no Shift, Control or Alt, any key collapses the selection onto the
				// caret. With Control or Alt held, the selection stays as the editor left it.
				if (Keyboard.IsShiftPressed)
				{
					if (e.Key == KeyCode.Left || e.Key == KeyCode.Right
						|| e.Key == KeyCode.Home || e.Key == KeyCode.End)
					{
						UpdateSelection(true);
					}
				}
				else if (!Keyboard.IsControlPressed && !Keyboard.IsAltPressed)
				{
					TextEditor.SelectionStartIndex = TextEditor.CaretIndex;
					TextEditor.SelectionLength = 0;
				}

				caretFrameCounter = 0;
			}
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			// A handled, read-only or disabled control returns before taking focus.
			if (e.Handled || IsReadOnly)
			{
				// do not process selection click
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			if (this.ScrollViewer != null)
			{
				if (this.TextEditor != null)
				{					
					// UpdatePositions runs before mouseSelectMode is set. So a plain click places
					// the caret and collapses the selection, and only later moves extend it.
					UpdatePositions();

					if (e.State.IsLeftButtonPressed)
					{
						this.mouseSelectMode = true;
					}

					Focus();
					e.Handled = true;
					mouseDoubleClickMode = false;
				}
			}
		}

		/// <summary>
		/// Selects everything whether or not the control is read-only or enabled. The flag keeps
		/// the next caret update from undoing the selection.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			SelectAll();
			mouseDoubleClickMode = true;
		}

		/// <summary>
		/// Converts the mouse position into content coordinates by dividing out the DPI scale and
		/// adding the scroll offsets. For example, X 100 at DpiScaleX 2 with HorizontalOffset 30
		/// gives 80. The editor then places the caret and writes caretVisualOffset through the out
		/// parameter.
		/// </summary>
		private void UpdatePositions()
		{
			PointF position = InputManager.Current.MouseDevice.GetPosition(this.ScrollViewer);
			position.X = position.X / DpiScaleX + this.HorizontalOffset;
			position.Y = position.Y / DpiScaleY + this.VerticalOffset;

			TextEditor.SetCaretPositionFromPoint(position, DpiScaleX, DpiScaleY, out caretVisualOffset);
			caretFrameCounter = 0;

			// Shift or a drag extends the selection, and the drag grows it from its current
			// extent. Otherwise the selection collapses, unless a double click has just selected
			// everything.
			if (Keyboard.IsShiftPressed || mouseSelectMode)
			{
				UpdateSelection(mouseSelectMode);
			}
			else if (!mouseDoubleClickMode)
			{
				TextEditor.SelectionStartIndex = TextEditor.CaretIndex;
				TextEditor.SelectionLength = 0;
			}
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(sender, e);

			if (e.Handled || IsReadOnly)
			{
				// do not process selection click
				return;
			}

			if (!IsEnabled)
			{
				return;
			}

			if (this.mouseSelectMode && this.ScrollViewer != null)
			{
				if (this.TextEditor != null)
				{
					// Refreshing the flag from the button state ends a drag whose release was not
					// seen. Moves outside the control do not move the caret.
					this.mouseSelectMode = e.State.IsLeftButtonPressed;
					if (this.IsMouseOver && this.mouseSelectMode)
					{
						UpdatePositions();
						e.Handled = true;
					}
				}
			}			
		}

		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseUp(sender, e);

			// This runs even for handled events, so a drag always ends on release.
			this.mouseSelectMode = false;
		}

		/// <summary>
		/// SelectionStartIndex acts as the anchor.
		/// </summary>
		private void UpdateSelection(bool extend)
		{
			// The caret moved before the anchor, so the selection start moves to the caret. With
			// extend the gap is added to the current length, which grows the selection
			// leftward from its previous extent. Without it, the length becomes exactly the span
			// from caret to anchor.
			if (this.TextEditor.CaretIndex < this.TextEditor.SelectionStartIndex)
			{
				// For example, with start 5 and length 4, a caret at 2 gives length 7 and start 2
				// when extending, or length 3 and start 2 when not.
				if (extend)
				{
					this.TextEditor.SelectionLength +=
						this.TextEditor.SelectionStartIndex - this.TextEditor.CaretIndex;
				}
				else
				{
					this.TextEditor.SelectionLength =
						this.TextEditor.SelectionStartIndex - this.TextEditor.CaretIndex;
				}

				this.TextEditor.SelectionStartIndex = this.TextEditor.CaretIndex;
			}
			else if (TextEditor.CaretIndex > TextEditor.SelectionStartIndex)
			{
				// For example, start 3 and caret 7 give length 4.
				this.TextEditor.SelectionLength =
					this.TextEditor.CaretIndex - this.TextEditor.SelectionStartIndex;
			}
			else
			{
				// A caret on the anchor clears the selection only when extend is false.
				// Otherwise the current length is kept.
				if (!extend)
				{
					this.TextEditor.SelectionLength = 0;
				}
			}
		}

		/// <summary>
		/// Uses the same coordinate conversion as UpdatePositions but never changes the selection.
		/// It takes focus even without a ScrollViewer and shows the virtual keyboard once the caret
		/// is placed.
		/// </summary>
		protected override void OnTouchDown(TouchEventArgs e)
		{
			base.OnTouchDown(e);

			if (e.Handled)
			{
				return;
			}

			if (!this.IsReadOnly)
			{
				if (IsEnabled)
				{
					Focus();
					if (ScrollViewer != null)
					{
						if (this.TextEditor != null)
						{
							PointF pos = e.GetPosition(this.ScrollViewer);
							pos.X = pos.X / DpiScaleX + this.HorizontalOffset;
							pos.Y = pos.Y / DpiScaleY + this.VerticalOffset;

							TextEditor.SetCaretPositionFromPoint(pos, DpiScaleX, DpiScaleY, out caretVisualOffset);
							this.caretFrameCounter = 0;
							InputManager.Current.KeyboardDevice.ShowVirtualKeyboard();
						}
					}

					e.Handled = true;
				}
			}
		}

		protected override void OnLostFocus(object sender, RoutedEventArgs e)
		{
			base.OnLostFocus(sender, e);

			// The null check skips hiding when there is no keyboard device.
			InputManager.Current.KeyboardDevice?.HideVirtualKeyboard();

			this.mouseSelectMode = false;
		}

		protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
		{
			// Captured so that the selection and caret opacity below include the control's own
			// Opacity.
			float ghostOpacity = Opacity;
			// The base draw applies the control's own Opacity itself; the selection and the caret
			// multiply the inherited opacity by it here.
			base.OnDraw(spriterenderer, elapsedGameTime, opacity);

			Brush selectionBrush = this.SelectionBrush;
			if (selectionBrush == null)
			{
				// The fallback XORs the background's packed colour with 0x00ffffff, which flips
				// the low 24 bits and keeps the top byte. For example, low bits 0x000000 become
				// 0xffffff. A background that is not a SolidColorBrush reuses the cached brush,
				// which may be null.
				SolidColorBrush backgroundBrush = this.Background as SolidColorBrush;
				if (backgroundBrush != null)
				{
					ColorW color = backgroundBrush.Color;
					uint invertColorPacked = color.PackedValue ^ 0x00ffffff;
					if (this.invertSelectionBrush == null
						|| invertColorPacked != this.invertSelectionBrush.Color.PackedValue)
					{
						this.invertSelectionBrush = new SolidColorBrush(new ColorW() { PackedValue = invertColorPacked });
					}
				}

				selectionBrush = this.invertSelectionBrush;
			}

			if (this.ScrollViewer != null)
			{
				// The default background texture is what the brushes draw with. If it is null, no
				// selection or caret is drawn and the blink counter stops.
				TextureBase texture = Border.BackgroundTextureProperty.DefaultValue as TextureBase;

				// A selection is drawn only when its length is non-zero.
				if (selectionBrush != null
					&& texture != null
					&& this.TextEditor.SelectionLength != 0)
				{
					this.selectionStartVisualOffset = this.TextEditor.GetSelectionStartVisualOffset(DpiScaleX, DpiScaleY);
					// The part of the selection scrolled out of view on the left is not drawn.
					this.selectionStartVisualOffset.X = Math.Max(this.HorizontalOffset, this.selectionStartVisualOffset.X);

					this.selectionPosition = new PointF(
						this.ScrollViewer.VisualPosition.X + this.selectionStartVisualOffset.X,
						this.ScrollViewer.VisualPosition.Y + this.selectionStartVisualOffset.Y);

					this.selectionPosition.Y += this.ScrollViewer.Padding.Top - this.VerticalOffset;

					this.selectionEndVisualOffset = this.TextEditor.GetSelectionEndVisualOffset(DpiScaleX, DpiScaleY);

					// For example, with HorizontalOffset 50, ViewportWidth 200, a start clamped to
					// 50 and an end at 400, the width is 350. The clamp below limits it to
					// 50+200-50, which is 200. An end left of the clamped start gives 0.
					this.selectionRenderSize.Width = this.selectionEndVisualOffset.X - this.selectionStartVisualOffset.X;
					this.selectionRenderSize.Height =
						this.ScrollViewer.RenderSize.Height - (this.ScrollViewer.Padding.Top + this.ScrollViewer.Padding.Bottom);

					// Clamp the selection to the scrolled viewport so long selections do not paint
					// outside the text area.
					this.selectionRenderSize.Width = Math.Max(0, Math.Min(
						this.HorizontalOffset + this.ScrollViewer.ViewportWidth - this.selectionStartVisualOffset.X, selectionRenderSize.Width));
					this.selectionRenderSize.Height = Math.Min(this.ScrollViewer.ViewportHeight, selectionRenderSize.Height);

					// Left and Right both add the left padding and subtract the scroll offset to
					// move from content to screen position. Center and Justify add nothing.
					switch (this.TextAlignment)
					{
						case TextAlignment.Left:
							{
								this.selectionPosition.X += this.Padding.Left - this.HorizontalOffset;
							}
							break;
						case TextAlignment.Right:
							{
								this.selectionPosition.X += this.Padding.Left - this.HorizontalOffset;
							}
							break;
						case TextAlignment.Center:
						case TextAlignment.Justify:
							break;
					}

					// Values are scaled to device pixels and then rounded, so the highlight's
					// edges land on whole pixels.
					this.selectionPosition.X *= DpiScaleX;
					this.selectionPosition.Y *= DpiScaleY;

					this.selectionRenderSize.Width *= DpiScaleX;
					this.selectionRenderSize.Height *= DpiScaleY;

					this.selectionPosition.X = RoundToDevicePixels(selectionPosition.X);
					this.selectionPosition.Y = RoundToDevicePixels(selectionPosition.Y);

					this.selectionRenderSize.Width = RoundToDevicePixels(selectionRenderSize.Width);
					this.selectionRenderSize.Height = RoundToDevicePixels(selectionRenderSize.Height);

					// For example, an inherited opacity of 1, an Opacity of 0.5 and a
					// SelectionOpacity of 0.4 draw the highlight at 0.2.
					selectionBrush.Draw(
							texture, spriterenderer, elapsedGameTime, selectionPosition,
							selectionRenderSize, opacity * ghostOpacity * this.SelectionOpacity);
				}

				// The caret is drawn only while the control is focused.
				if (this.IsFocused)
				{
					Brush caretBrush = this.CaretBrush;
					if (caretBrush == null)
					{
						SolidColorBrush backgroundBrush = this.Background as SolidColorBrush;
						if (backgroundBrush != null)
						{
							ColorW color = backgroundBrush.Color;
							uint invertColorPacked = color.PackedValue ^ 0x00ffffff;
							if (this.invertCaretBrush == null
								|| invertColorPacked != this.invertCaretBrush.Color.PackedValue)
							{
								this.invertCaretBrush = new SolidColorBrush(new ColorW() { PackedValue = invertColorPacked });
							}
						}

						caretBrush = this.invertCaretBrush;
					}

					if (texture != null)
					{
						// render caret
						if (caretFrameCounter < 30)
						{
							// The caret is one unit wide and as tall as the viewer's render height
							// minus its top and bottom padding.
							this.caretRenderSize.Width = 1f;
							this.caretRenderSize.Height =
								this.ScrollViewer.RenderSize.Height - (this.ScrollViewer.Padding.Top + this.ScrollViewer.Padding.Bottom);

							this.caretPosition = new PointF(
									this.ScrollViewer.VisualPosition.X + this.caretVisualOffset.X,
									this.ScrollViewer.VisualPosition.Y + this.caretVisualOffset.Y);

							this.caretPosition.Y += this.ScrollViewer.Padding.Top - this.VerticalOffset;

							switch (this.TextAlignment)
							{
								case TextAlignment.Left:
									{
										this.caretPosition.X += this.Padding.Left - this.HorizontalOffset;
									}
									break;
								case TextAlignment.Right:
									{
										this.caretPosition.X += this.Padding.Left - this.HorizontalOffset;
									}
									break;
								case TextAlignment.Center:
								case TextAlignment.Justify:
									break;
							}

							this.caretPosition.X *= DpiScaleX;
							this.caretPosition.Y *= DpiScaleY;

							// The Max keeps the caret at least one device pixel wide. At a
							// DpiScaleX of 0.75 the width would otherwise be 0.75.
							this.caretRenderSize.Width = Math.Max(1, caretRenderSize.Width * DpiScaleX);
							this.caretRenderSize.Height *= DpiScaleY;

							this.caretPosition.X = RoundToDevicePixels(caretPosition.X);
							this.caretPosition.Y = RoundToDevicePixels(caretPosition.Y);

							this.caretRenderSize.Width = RoundToDevicePixels(caretRenderSize.Width);
							this.caretRenderSize.Height = RoundToDevicePixels(caretRenderSize.Height);

							if (caretBrush != null)
							{
								caretBrush.Draw(texture, spriterenderer, elapsedGameTime, caretPosition, caretRenderSize, opacity * ghostOpacity);
							}
						}

						// The counter advances once per draw, not by elapsed time, so the blink
						// rate follows the frame rate.
						this.caretFrameCounter++;
						if (this.caretFrameCounter > 60)
						{
							this.caretFrameCounter = 0;
						}
					}
				}
			}
		}
		
	}
}
