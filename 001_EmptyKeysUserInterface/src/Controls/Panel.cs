using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Renderers;
using System;

#pragma warning disable 1634, 1691
namespace EmptyKeys.UserInterface.Controls
{
	/// <summary>
	/// Panel is an abstract element that contains many child elements inside..
	/// </summary>
	/// <remarks>
	/// This element is not designed to be instantized in XAML. But it is perfectly suitable for creating the base
	/// class of a new panel types.
	/// </remarks>
	public abstract class Panel : Control
	{
		#region Private members

		/// <summary>
		/// The type of this class
		/// </summary>
		private static readonly Type typeOfThis;
		#endregion

		#region Dependency Properties
		#pragma warning restore 1691

		/// <summary>Identifies the 
		/// <see cref="P:EmptyKeys.UserInterface.Panel.IsItemsHost"/> dependency property.</summary>
		public static readonly DependencyProperty IsItemsHostProperty;

		/// <summary>Identifies the
		/// <see cref="BackgroundTexture"/> dependency
		/// property. </summary>
		internal static readonly DependencyProperty BackgroundTextureProperty;

		#endregion
		#pragma warning restore 1634

		/// <summary>
		/// Initializes static members of the <see cref="Panel"/> class.
		/// </summary>
		 static Panel()
		{
			typeOfThis = typeof(Panel);
			IsItemsHostProperty = DependencyProperty.Register(
				"IsItemsHost",
				typeof(bool),
				typeOfThis,
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.NotDataBindable));
			// The default is taken from Border's background texture, and CreateVisuals compares
			// against it before disposing.
			BackgroundTextureProperty = DependencyProperty.Register(
				"BackgroundTexture",
				typeof(Media.TextureBase),
				typeOfThis,
				new FrameworkPropertyMetadata(
					Border.BackgroundTextureProperty.DefaultValue,
					FrameworkPropertyMetadataOptions.None));
		}

		#region Public properties

		/// <summary>Gets or sets a value that determines whether the
		/// <see cref="T:EmptyKeys.UserInterface.Panel" /> is a parent element for a
		/// <see cref="T:EmptyKeys.UserInterface.Controls.ItemsControl" />.</summary>
		/// 
		/// <returns>true if the <see cref="T:EmptyKeys.UserInterface.Panel" /> is a parent element for an 
		/// <see cref="T:EmptyKeys.UserInterface.Controls.ItemsControl" />; otherwise, false. The default is 
		/// false.</returns>
		public bool IsItemsHost
		{
			get
			{
				return (bool)GetValue(IsItemsHostProperty);
			}

			set
			{
				SetValue(IsItemsHostProperty, value);
			}
		}
		/// <summary>
		/// Gets the collection of child elements of this <see cref="Panel"/>.
		/// </summary>
		/// <value>
		/// The <see cref="UIElementCollection"/> object containing all childen of this <see cref="Panel"/>.
		/// </value>
		public UIElementCollection Children { get; private set; }

		/// <summary>
		/// Gets or sets the type texture of the background.
		/// </summary>
		/// <value>
		/// The background texture.
		/// </value>
		internal TextureBase BackgroundTexture
		{
			// This is an internal property - used to cache currently used Texture.
			get
			{
				return (TextureBase)GetValue(BackgroundTextureProperty);
			}

			set
			{
				SetValue(BackgroundTextureProperty, value);
			}

		}
		#endregion

		#region Panel methods

		/// <summary>
		/// Initializes a new instance of the <see cref="Panel"/> class.
		/// </summary>
		public Panel()
		{
			Children = new UIElementCollection(this);
			IsTabStop = false;
		}

		/// <summary>
		/// Checks the hit test
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="isParentMouseOver">if true then [is parent mouse over].</param>
		/// <returns>element which is hit</returns>
		internal override UIElement HitTest(PointF point, bool isParentMouseOver)
		{
			// A hidden or non-hit-testable panel returns without visiting its children, so their
			// IsMouseOver is not updated by this call.
			if (!IsHitTestVisible || Visibility != Visibility.Visible)
			{
				IsMouseOver = false;
				return null;
			}

			// Mouse-over needs both the parent to be under the pointer and the point to fall
			// inside this panel's device size.
			if (isParentMouseOver && Contains(point, DeviceRenderSize))
			{
				IsMouseOver = true;
			}
			else
			{
				IsMouseOver = false;
			}

			UIElement ret = null;
			bool tempIsMouseOver = IsMouseOver;
			// Children are walked last to first, opposite to the draw order, so the child drawn on
			// top wins. Every child is still hit-tested after a hit so each one updates its own
			// IsMouseOver; only the first non-null result is kept.
			for (int i = Children.Count - 1; i >= 0; i--)
			{
				UIElement visual = Children[i];
				if (visual != null)
				{
					UIElement res = visual.HitTest(point, tempIsMouseOver);
					if (ret == null)
					{
						ret = res;
					}
				}
			}

			// The panel hits itself only when the pointer is over it and no child was hit. Without
			// a Background it is transparent to hits and also clears its own mouse-over.
			if (tempIsMouseOver && ret == null)
			{
				ret = this;
				if (Background == null)
				{
					ret = null;
					tempIsMouseOver = IsMouseOver = false;
				}
			}

			return ret;
		}

		/// <summary>
		/// Prepares to update the <see cref="UIElement.IsEnabled"/> property on this instance and all 
		/// child elements.
		/// </summary>
		/// <remarks>
		/// This method is used to optimize the property value propagation process. This is important because
		/// a single parent would typically have many children, but only a few children would be modifying
		/// a given property value. This lets each parent do a single pass to update all of its children,
		/// instead of having each child query its ancestors for property inheritance purposes.
		/// 
		/// Controls that must change this property value inside their own code should call this method 
		/// inside their OnIsEnabledChanged. 
		/// </remarks>
		protected override void InvalidateIsEnabledOnChildren()
		{
			base.InvalidateIsEnabledOnChildren();

			// Coercing makes each child re-evaluate IsEnabled against this panel's new value.
			for (int i = 0; i < Children.Count; i++)
			{
				UIElement child = Children[i];
				if (child != null)
				{
					child.CoerceValue(IsEnabledProperty);
				}
			}
		}

		/// <summary>
		/// creates the visuals for drawing.
		/// </summary>
		private void CreateVisuals()
		{
			var oldTexture = BackgroundTexture;

			// The metadata default texture is never disposed here. Any other previous texture is
			// disposed before being replaced, so each rebuild releases the last one.
			if (oldTexture != null && oldTexture != BackgroundTextureProperty.DefaultValue)
			{
				oldTexture.Dispose();
			}

			BackgroundTexture = Brush.CreateVisual(Background, DeviceRenderSize, BorderThickness, false);
		}

		/// <summary>
		/// Called when drawing UIElement.
		/// </summary>
		/// <param name="spriterenderer">spriterenderer, which should be use to draw</param>
		/// <param name="elapsedGameTime">Snapshot of the game timing state expressed in milliseconds</param>
		/// <param name="opacity">The opacity.</param>
		protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
		{
			// The background texture is rebuilt only when rendering is marked dirty, not every
			// frame.
			if (RenderDirty)
			{
				CreateVisuals();
			}

			EmptyKeys.UserInterface.Media.EffectBase effect = null;
			Media.Effects.Effect brushEffect = Effect;
			if (brushEffect != null)
			{
				brushEffect.UpdateEffectParameters();
				effect = brushEffect.EffectInstance;
			}

			if (effect != null)
			{
				// The current batch is ended and restarted with the effect so the background and
				// all children draw under it. Afterwards a plain batch is begun again for later
				// siblings.
				spriterenderer.End(false);
				spriterenderer.Begin(effect);
			}

			if (Background != null)
			{
				Background.Draw(BackgroundTexture, spriterenderer, elapsedGameTime, 
					RenderPosition, DeviceRenderSize, opacity * Opacity);
			}

			for (int i = 0; i < Children.Count; i++)
			{
				UIElement visual = Children[i];
				if (visual != null)
				{
					// Opacity compounds down the tree. For example, an incoming 0.5 and a panel
					// Opacity of 0.5 give children 0.25.
					visual.Draw(spriterenderer, elapsedGameTime, opacity * Opacity);
				}
			}

			if (effect != null)
			{
				spriterenderer.End(true);
				spriterenderer.Begin();
			}
		}
		#endregion
	}
}
