using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Renderers;
using System;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// TextBlock control displays text
    /// </summary>
    public class TextBlock : Control
    {
        private static readonly System.Type typeOfThis;
        private static DependencyObjectType dependencyType;

        /// <summary>
        /// The text property
        /// </summary>
        public static readonly DependencyProperty TextProperty;

        /// <summary>
        /// The text alignment property
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty;

        /// <summary>
        /// The text wrapping
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty;

        /// <summary>
        /// The background texture
        /// </summary>
        internal static readonly DependencyProperty BackgroundTextureProperty; 
            
        /// <summary>
        /// Offset of the text inside the control in layout units, set by CalcContentOffset during
        /// arrange and added to VisualPosition before DPI scaling in OnDraw.
        /// </summary>
        private PointF textOffset = new PointF();
        private PointF textPosition = new PointF();
        /// <summary>
        /// Always (1, 1); text size comes from the font and DPI, so this is passed to DrawText
        /// unchanged.
        /// </summary>
        private PointF scale = new PointF(1, 1);
        private Size fontSize;
        private Rect clipRectangle;
        /// <summary>
        /// Cache of the wrapped form of Text. Empty means stale: OnTextChanged clears it and
        /// MeasureOverride rebuilds it only while it is empty, so a change in width alone does not
        /// rewrap.
        /// </summary>
        private string wrappedText;

        /// <summary>
        /// Null is turned into an empty string so that Text never returns null to measuring or
        /// drawing.
        /// </summary>
        private static object CoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
            {
                return string.Empty;
            }

            return baseValue;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = d as TextBlock;
            // Only the wrap cache is cleared here; the new measure comes from AffectsMeasure in
            // the registration.
            textBlock.wrappedText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <value>
        /// The text alignment.
        /// </value>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text wrapping.
        /// </summary>
        /// <value>
        /// The text wrapping.
        /// </value>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background texture.
        /// </summary>
        /// <value>
        /// The background texture.
        /// </value>
        internal Media.TextureBase BackgroundTexture
        {
            get { return (Media.TextureBase)GetValue(BackgroundTextureProperty); }
            set { SetValue(BackgroundTextureProperty, value); }
        }

        static TextBlock()
        {
            typeOfThis = typeof(TextBlock);

            TextProperty = DependencyProperty.Register("Text",
                typeof(string),
                typeOfThis,
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.AffectsMeasure, OnTextChanged, CoerceText));

            TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
                typeof(TextAlignment),
                typeOfThis,
                new FrameworkPropertyMetadata(
                    TextAlignment.Left,
                    FrameworkPropertyMetadataOptions.AffectsArrange));

            TextWrappingProperty = DependencyProperty.Register("TextWrapping",
                typeof(TextWrapping),
                typeOfThis,
                new FrameworkPropertyMetadata(
                    Controls.TextWrapping.NoWrap,
                    FrameworkPropertyMetadataOptions.AffectsMeasure));

            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

            BackgroundTextureProperty = DependencyProperty.Register(
               "BackgroundTexture",
               typeof(Media.TextureBase),
               typeOfThis,
               new FrameworkPropertyMetadata(
                   Border.BackgroundTextureProperty.DefaultValue,
                   FrameworkPropertyMetadataOptions.None));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBlock" /> class.
        /// </summary>
        public TextBlock()
            : base()
        {
            this.HorizontalAlignment = HorizontalAlignment.Left;
            IsTabStop = false;
        }

        /// <summary>
        /// Performs hit testing
        /// </summary>
        /// <param name="point">The mouse position in screen coordinates</param>
        /// <param name="isParentMouseOver">The is parent mouse over</param>
        /// <returns>
        /// The instance that received hit test
        /// </returns>
        internal override UIElement HitTest(PointF point, bool isParentMouseOver)
        {
            if (!IsHitTestVisible || Visibility != Visibility.Visible)
            {
                IsMouseOver = false;

                return null;
            }

            if (isParentMouseOver && Contains(point, DeviceRenderSize))
            {
                IsMouseOver = true;

                return this;
            }

            IsMouseOver = false;

            return null;
        }

        /// <summary>
        /// Measures the size in layout required for the text and its padding.
        /// </summary>
        /// <param name="availableSize">The available size that this element can give to child elements.</param>
        /// <returns>
        /// The size that this element determines it needs during layout.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            FontBase font = Font;
            string text;
            int maxVisibleLines;
            Size result = availableSize;

            if (font == null)
            {
                font = FontManager.Instance.GetFont(FontFamily.Source, FontSize, FontStyle);
                Font = font;
            }

            if (font != null)
            {
                text = Text;
                if (TextWrapping == TextWrapping.Wrap)
                {
                    // Rewraps only when the cache is empty and there is text; an empty Text leaves
                    // the cache empty and falls through to the one-line height below.
                    if (string.IsNullOrEmpty(wrappedText) && !string.IsNullOrEmpty(text))
                    {
                        maxVisibleLines = int.MaxValue;
                        // With infinite height there is no line limit. Otherwise the limit is
                        // height over line spacing in layout units, for example 100 / (40 / 2) = 5
                        // lines when LineSpacing is 40 and DpiScaleY is 2.
                        if (!float.IsInfinity(availableSize.Height))
                        {
                            maxVisibleLines = (int)(availableSize.Height / (font.LineSpacing / DpiScaleY));
                        }

                        wrappedText = Documents.TextHelper.Wrap(text, font, availableSize.Width, maxVisibleLines, DpiScaleX, DpiScaleY, false);
                    }

                    // From here on the measured text is the wrapped copy, so fontSize matches what
                    // OnDraw draws.
                    text = wrappedText;
                }

                // Empty text still reserves one line of height at zero width, so an empty label
                // does not collapse vertically.
                if (!string.IsNullOrEmpty(text))
                {
                    // fontSize is kept for ArrangeOverride, which uses its width to place the
                    // text.
                    fontSize = font.MeasureString(text, DpiScaleX, DpiScaleY);
                    result.Width = fontSize.Width;
                    result.Height = fontSize.Height;
                }
                else
                {
                    result.Height = font.LineSpacing / DpiScaleY;
                    result.Width = 0;
                }
            }
            else
            {
                // With no font the content size is zero; only the padding below is counted.
                result = new Size();
            }

            result.Width += Padding.Left + Padding.Right;
            result.Height += Padding.Top + Padding.Bottom;
            return result;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            float width = finalSize.Width - (Padding.Left + Padding.Right);
            // Clamps width to the measured text width but never widens it: with 200 available and
            // text 150 wide, width becomes 200 - 50 = 150; with 100 available it stays 100.
            width -= Math.Max(0, width - fontSize.Width);
            CalcContentOffset(finalSize, width);

            return finalSize;
        }

        /// <summary>
        /// Sets textOffset from TextAlignment. Center and Right use the free space of finalSize
        /// inside the padding; Left uses Padding.Left only. Padding.Top is always applied.
        /// </summary>
        private void CalcContentOffset(Size finalSize, float width)
        {
            TextAlignment textAlignment;
            textOffset.X = 0;
            textOffset.Y = 0;
            textAlignment = TextAlignment;
            if (textAlignment == TextAlignment.Center)
            {
                // For example a 200 wide box with 150 wide text gives an offset of 25.
                textOffset.X = Padding.Left + ((finalSize.Width - Padding.Left - Padding.Right - width) / 2);
            }
            else if (textAlignment == TextAlignment.Right)
            {
                textOffset.X = finalSize.Width - Padding.Right - width;
            }
            else
            {
                textOffset.X += Padding.Left;
            }

            textOffset.Y += Padding.Top;
        }

        /// <summary>
        /// Disposes the previous background texture before making a new one, but never the shared
        /// default from Border, which other elements may still hold.
        /// </summary>
        private void CreateVisuals()
        {
            Media.TextureBase background = BackgroundTexture;

            if (background != null && background != Border.BackgroundTextureProperty.DefaultValue)
            {
                background.Dispose();
            }

            BackgroundTexture = Brush.CreateVisual(Background, DeviceRenderSize, Thickness.Zero, false);
        }

        /// <summary>
        /// Override this method to draw visual into corresponding renderer
        /// </summary>
        /// <param name="spriterenderer">The renderer</param>
        /// <param name="elapsedGameTime">The elapsed game time</param>
        /// <param name="opacity">The opacity</param>
        protected override void OnDraw(Renderer spriterenderer, double elapsedGameTime, float opacity)
        {
            float opacitylevel = Opacity;
            SolidColorBrush foreground = Foreground as SolidColorBrush;

            // Only solid colour foregrounds can be drawn as text; any other brush, or zero
            // opacity, skips the whole draw, background included.
            if (foreground == null || opacitylevel == 0)
            {
                return;
            }

            if (RenderDirty)
            {
                CreateVisuals();
            }

            if (Background != null)
            {
                Background.Draw(BackgroundTexture, spriterenderer, elapsedGameTime, RenderPosition, DeviceRenderSize, opacity * opacitylevel);
            }

            FontBase font = Font;
            if (font != null)
            {
                textPosition.X = VisualPosition.X + textOffset.X;
                textPosition.Y = VisualPosition.Y + textOffset.Y;
                // The position is built in layout units and then scaled to device pixels, so the
                // offset from arrange must stay unscaled.
                textPosition.X *= DpiScaleX;
                textPosition.Y *= DpiScaleY;

                if (SnapsToDevicePixels)
                {
                    textPosition.X = RoundToDevicePixels(textPosition.X);
                    textPosition.Y = RoundToDevicePixels(textPosition.Y);
                }

                string text = Text;
                // In wrap mode the cached wrapped text is drawn, so it must have been filled by a
                // measure pass first.
                if (TextWrapping == TextWrapping.Wrap)
                {
                    text = wrappedText;
                }

                EffectBase activeEffect = null;
                // SDF fonts always use the renderer's SDF effect, and the element's own Effect is
                // then not applied.
                if (font.EffectType == FontEffectType.SDF)
                {
                    activeEffect = Engine.Instance.Renderer.GetSDFFontEffect();
                }
                else
                {
                    Media.Effects.Effect effect = Effect;
                    if (effect != null)
                    {
                        effect.UpdateEffectParameters();
                        activeEffect = effect.EffectInstance;
                    }
                }

                // Clipping needs its own batch: the current batch is ended, the text is drawn
                // inside a batch clipped to the render bounds, and a plain batch is started again
                // for the elements after it.
                if (needsClipBounds)
                {
                    spriterenderer.End(false);

                    clipRectangle.X = RenderPosition.X;
                    clipRectangle.Y = RenderPosition.Y;
                    clipRectangle.Size = DeviceRenderSize;
                    spriterenderer.BeginClipped(clipRectangle, activeEffect);
                    spriterenderer.DrawText(font, text, textPosition, DeviceRenderSize, foreground.Color * foreground.Opacity * opacity * opacitylevel, scale, 1);
                    spriterenderer.EndClipped((activeEffect != null));
                    spriterenderer.Begin();
                }
                else
                {
                    // A text effect also needs its own batch, opened and closed around this one
                    // DrawText call so the effect does not reach other elements.
                    if (activeEffect != null)
                    {
                        spriterenderer.End(false);
                        spriterenderer.Begin(activeEffect);
                    }

                    spriterenderer.DrawText(font, text, textPosition, DeviceRenderSize, foreground.Color * foreground.Opacity * opacity * opacitylevel, scale, 1);

                    if (activeEffect != null)
                    {
                        spriterenderer.End(true);
                        spriterenderer.Begin();
                    }
                }
            }
        }
    }
}
