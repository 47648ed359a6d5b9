/*
 * Displays a BitmapImage scaled by a Stretch mode. Measure loads the texture when needed, stores
 * the pixel size in imageSize and scales it through CalculateSize; arrange scales again to the
 * final size. Drawing uses the device render size, or, when clip bounds are needed, the larger
 * unclipped size inside a centered clip rectangle that hit testing mirrors.
 */
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Renderers;
using System;

namespace EmptyKeys.UserInterface.Controls
{
	public class Image : UIElement
	{
		private static readonly Type typeOfThis = typeof(Image);
		private static DependencyObjectType dependencyType;
		/// <summary>
		/// Unclipped desired size scaled by DPI, recomputed on each clipped draw, so HitTest sees
		/// the value from the last draw.
		/// </summary>
		private Size unclippedDeviceRenderSize;
		private Rect clipRectangle;
		/// <summary>
		/// Natural pixel size of the source, set in MeasureOverride and used by CalculateSize as
		/// the size to scale.
		/// </summary>
		internal Size imageSize;
		public static readonly DependencyProperty SourceProperty;
		public static readonly DependencyProperty StretchProperty;

		public BitmapImage Source
		{
			get
			{
				return (BitmapImage)GetValue(SourceProperty);
			}
			set
			{
				SetValue(SourceProperty, value);
			}
		}

		public Stretch Stretch
		{
			get
			{
				return (Stretch)GetValue(StretchProperty);
			}
			set
			{
				SetValue(StretchProperty, value);
			}
		}

		static Image()
		{
			SourceProperty = DependencyProperty.Register("Source", typeof(BitmapImage), typeOfThis, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));
			StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeOfThis, new FrameworkPropertyMetadata(Stretch.Uniform, FrameworkPropertyMetadataOptions.AffectsMeasure));
			dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
		}

		internal override UIElement HitTest(PointF point, bool isParentMouseOver)
		{
			if (!IsHitTestVisible || Visibility != Visibility.Visible)
			{
				IsMouseOver = false;
				return null;
			}
			// The visible window is centered in the unclipped image, so the point is shifted by
			// half the size excess before it is tested against DeviceRenderSize.
			if (needsClipBounds)
			{
				PointF localPoint = new PointF(point.X - RenderPosition.X, point.Y - RenderPosition.Y);
				localPoint.X -= (unclippedDeviceRenderSize.Width - DeviceRenderSize.Width) / 2f;
				localPoint.Y -= (unclippedDeviceRenderSize.Height - DeviceRenderSize.Height) / 2f;
				if (!(localPoint.X >= 0f && localPoint.X < DeviceRenderSize.Width && localPoint.Y >= 0f && localPoint.Y < DeviceRenderSize.Height))
				{
					IsMouseOver = false;
					return null;
				}
			}
			else if (!Contains(point, DeviceRenderSize))
			{
				IsMouseOver = false;
				return null;
			}
			IsMouseOver = isParentMouseOver;
			return this;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size result = default(Size);
			BitmapImage source = Source;
			if (source != null)
			{
				// The texture is created on demand; if it is still null after initialization, the
				// element measures as 0 by 0.
				if (source.Texture == null)
				{
					source.InitializeTexture();
				}
				if (source.Texture != null)
				{
					imageSize.Width = source.PixelWidth;
					imageSize.Height = source.PixelHeight;
					result = CalculateSize(availableSize, Stretch);
				}
			}
			return result;
		}

		/// <summary>
		/// Scales imageSize to fit availableSize. With a 200 by 100 image and 400 by 300 available:
		/// scaleX is 2 and scaleY is 3, so Uniform gives 400 by 200, UniformToFill gives 600 by
		/// 300, and Fill gives 400 by 300.
		/// </summary>
		protected Size CalculateSize(Size availableSize, Stretch stretch)
		{
			bool widthUnbounded = float.IsPositiveInfinity(availableSize.Width);
			bool heightUnbounded = float.IsPositiveInfinity(availableSize.Height);
			Size result = imageSize;
			// With Stretch None, or with both dimensions infinite, the natural size is returned
			// unchanged.
			if ((stretch == Stretch.Uniform || stretch == Stretch.Fill || stretch == Stretch.UniformToFill) && !(widthUnbounded && heightUnbounded))
			{
				float scaleX;
				float scaleY;
				if (imageSize.Width == 0f)
				{
					scaleX = 0f;
				}
				else
				{
					scaleX = availableSize.Width / imageSize.Width;
				}
				if (imageSize.Height == 0f)
				{
					scaleY = 0f;
				}
				else
				{
					scaleY = availableSize.Height / imageSize.Height;
				}
				// When one side is infinite, the finite side's scale is used for both, so 200 by
				// 100 with only the height bounded at 300 becomes 600 by 300.
				if (widthUnbounded)
				{
					scaleX = scaleY;
				}
				else if (heightUnbounded)
				{
					scaleY = scaleX;
				}
				else
				{
					switch (stretch)
					{
					case Stretch.Uniform:
						scaleX = (scaleY = Math.Min(scaleX, scaleY));
						break;
					case Stretch.UniformToFill:
						scaleX = (scaleY = Math.Max(scaleX, scaleY));
						break;
					}
				}
				result.Width *= scaleX;
				result.Height *= scaleY;
			}
			return result;
		}

		/// <summary>
		/// Without a source, the final size is kept as given; with a source, it is replaced by the
		/// stretched image size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Source != null)
			{
				finalSize = CalculateSize(finalSize, Stretch);
			}
			return finalSize;
		}

		protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
		{
			BitmapImage source = Source;
			if (source != null)
			{
				EffectBase effectBase = null;
				Effect effect = base.Effect;
				if (effect != null)
				{
					effect.UpdateEffectParameters();
					effectBase = effect.EffectInstance;
				}
				ColorW colorOverlay = ImageBrush.GetColorOverlay(this);
				if (needsClipBounds)
				{
					// The image is drawn at its unclipped size, so the current batch is ended, a
					// clipped batch wraps the draw, and a normal batch resumes afterward.
					unclippedDeviceRenderSize.Width = unclippedDesiredSize.Width * UIElement.DpiScaleX;
					unclippedDeviceRenderSize.Height = unclippedDesiredSize.Height * UIElement.DpiScaleY;
					if (SnapsToDevicePixels)
					{
						unclippedDeviceRenderSize.Width = RoundToDevicePixels(unclippedDeviceRenderSize.Width);
						unclippedDeviceRenderSize.Height = RoundToDevicePixels(unclippedDeviceRenderSize.Height);
					}
					spriterenderer.End(false);
					// The clip window is centered, with half the width and height excess cut from
					// each side.
					clipRectangle.X = RenderPosition.X + (unclippedDeviceRenderSize.Width - DeviceRenderSize.Width) / 2f;
					clipRectangle.Y = RenderPosition.Y + (unclippedDeviceRenderSize.Height - DeviceRenderSize.Height) / 2f;
					clipRectangle.Size = DeviceRenderSize;
					spriterenderer.BeginClipped(clipRectangle, effectBase);
					source.Draw(spriterenderer, RenderPosition, unclippedDeviceRenderSize, colorOverlay, opacity * Opacity);
					spriterenderer.EndClipped(effectBase != null);
					spriterenderer.Begin();
				}
				else
				{
					// An effect needs its own batch, so the current batch is closed before the
					// draw and reopened after it.
					if (effectBase != null)
					{
						spriterenderer.End(false);
						spriterenderer.Begin(effectBase);
					}
					source.Draw(spriterenderer, RenderPosition, DeviceRenderSize, colorOverlay, opacity * Opacity);
					if (effectBase != null)
					{
						spriterenderer.End(true);
						spriterenderer.Begin();
					}
				}
			}
		}
	}
}
