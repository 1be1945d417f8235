/*
 * Draws a string in a bitmap font: glyph metrics and the atlas texture come from the font manager,
 * and each glyph is copied from the atlas by its source rectangle. Setting the text, font, wrap
 * width or row offset recomputes the node's bounds. Before drawing, Render re-reads localised text
 * if the locale version has moved on. It then draws either on one line, aligned inside the
 * parent's box, or wrapped at spaces inside the node's own box, where a mouse drag can also scroll
 * the node vertically. Kerning is looked up for each glyph paired with the character after it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Tools;
using Ixrivan.Engine.Services.Localization;
using BmFontSerializer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class BitmapFontTextSprite : RenderNode2D
    {
        /// <summary>
        /// Shared by all instances; reports characters the font has no glyph for.
        /// </summary>
        static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(BitmapFontTextSprite));

        Color _color = Color.White;
        float _alpha = 1.0f;

        /// <summary>
        /// Empty rather than null by default, so the single-line pass draws nothing before any text
        /// is set.
        /// </summary>
        string _text = "";

        string _fontName;
        FontFile _fontFile;
        Texture2D _fontTexture;
        /// <summary>
        /// Glyphs keyed by character, already scaled by _scale; rebuilt whenever the font or the
        /// scale changes.
        /// </summary>
        Dictionary<char, FontChar> _characterMap;
        HorizontalAlignment _textAlignH = HorizontalAlignment.Left;
        VerticalAlignment _textAlignV = VerticalAlignment.Top;

        /// <summary>
        /// Extra gap between rows in multiline mode, and extra space between letters on a single
        /// line.
        /// </summary>
        int _lineSpacing;
        int _extraLineOffset;
        float _maxSymbolWidth;
        float _scale = 1f;
        string[] _lineBreakTokens;

        bool _isMultiline;
        bool _isVerticalScrollingEnabled;
        bool _isScrolling;
        /// <summary>
        /// Cursor Y in world units at the previous frame of a drag; each frame's movement is
        /// measured from it.
        /// </summary>
        int _scrollingPosY;

        public BitmapFontTextSprite() { }

        public BitmapFontTextSprite(string font, string text)
        {
            Font = font;
            Text = text;
            UpdateBounding();
        }

        /// <summary>
        /// The setter looks the name up in the font manager immediately and rebuilds the glyph map
        /// and the bounds.
        /// </summary>
        public string Font { get { return _fontName; } set { _fontName = value; UpdateFont(); } }
        /// <summary>
        /// Setting the text resizes the bounds to it, as setting the font does.
        /// </summary>
        public string Text { get { return _text; } set { _localeKey = null; _SetText(value); } }

        /// <summary>
        /// Sets the text of a localisation key, in the current locale; it is read again when the
        /// locale changes.
        /// </summary>
        public string LocaleText
        {
            set
            {
                // Goes through _SetText rather than Text, because Text would clear the key; the
                // stored version lets Render notice a later locale change.
                _SetText(LocalizationService.GetText(value));
                _localeKey = value;
                _localeVersion = LocalizationService.Version;
            }
        }

        /// <summary>
        /// Null while the text was set directly, and then Render never re-reads it.
        /// </summary>
        string _localeKey;
        int _localeVersion;

        void _SetText(string value)
        {
            // Tokens are replaced before validation and measuring, so both see real newlines: with
            // a backslash-n token, the four characters a, backslash, n, b become three: a,
            // newline, b.
            _text = _ReplaceLineBreakTokens(value);
            ValidateChars(_text);
            UpdateBounding();
        }

        /// <summary>
        /// Tokens of the text that break the line, such as the two characters \n. Setting them
        /// turns the sprite multiline, wrapping at MaxSymbolWidth; null makes it single-line.
        /// </summary>
        public string[] LineBreakTokens
        {
            set
            {
                _lineBreakTokens = value;
                _isMultiline = value != null;
                // Re-runs the current text so that new tokens apply; tokens already turned into
                // newlines stay newlines, even if the tokens are later set to null.
                _SetText(_text);
            }
        }

        /// <summary>
        /// The width multiline text wraps at and takes; 0 keeps the region given to SetMultiline.
        /// </summary>
        public float MaxSymbolWidth
        {
            get { return _maxSymbolWidth; }
            set { _maxSymbolWidth = value; UpdateBounding(); }
        }

        /// <summary>
        /// Extra pixels between the rows of multiline text.
        /// </summary>
        public int ExtraLineOffset
        {
            get { return _extraLineOffset; }
            set { _extraLineOffset = value; UpdateBounding(); }
        }

        /// <summary>
        /// Lets a drag with the mouse scroll multiline text taller than its region.
        /// </summary>
        public bool IsScrollingEnabled
        {
            get { return _isVerticalScrollingEnabled; }
            set { _isVerticalScrollingEnabled = value; }
        }

        /// <summary>
        /// Draws the glyphs at this scale of the font's size.
        /// </summary>
        public void ApplyScale(float scale)
        {
            _scale = scale;
            UpdateFont();
        }

        string _ReplaceLineBreakTokens(string text)
        {
            if (text == null || _lineBreakTokens == null)
                return text;
            foreach (var token in _lineBreakTokens)
                text = text.Replace(token, "\n");
            return text;
        }

        /// <summary>
        /// The Conditional attribute removes every call outside DEBUG builds, including the
        /// evaluation of its argument.
        /// </summary>
        [Conditional("DEBUG")]
        private void ValidateChars(string text)
        {
            // Skipped before a font is set, so text assigned before the font is never checked.
            if (text == null || _characterMap == null) return;

            foreach (var c in text)
            {
                if (!_characterMap.ContainsKey(c))
                {
                    Logger.LogIf(true, $"Not found char:'{c}' ({(int)c}) for font:{_fontName} file:{_fontFile.FileName}");
                }
            }
        }

        public int LineSpacing { get { return _lineSpacing; } set { _lineSpacing = value; } }
        public bool IsMultiline { get { return _isMultiline; } }
        public Vector2 TextRegion
        {
            set
            {
                // Sets width and height directly and keeps the node's position.
                UpdateBoundingBase(value.X, value.Y);
            }
        }

        public void SetMultiline(Vector2 region)
        {
            _isMultiline = true;
            // Multiline is switched on before the region is applied, so later bound updates keep
            // this size unless MaxSymbolWidth is positive.
            TextRegion = region;
        }

        /// <summary>
        /// Will work only in multiline mode
        /// </summary>
        public void EnableVerticalScrolling()
        {
            _isVerticalScrollingEnabled = true;
        }

        public void SetTextAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            _textAlignH = hAlign;
            _textAlignV = vAlign;
        }

        void UpdateFont()
        {
            var description = GE.BitmapFontManager[_fontName];
            _fontFile = description.FontFile;
            _fontTexture = description.FontTexture;
            // Keys are the char IDs; two chars with the same ID make ToDictionary throw. Each
            // glyph is a copy scaled by _scale, which is why ApplyScale goes through here.
            _characterMap = _fontFile.Chars.ToDictionary((x) => (char)x.ID, (y) => y.Scaled(_scale));
            UpdateBounding();
        }

        public float Alpha
        {
            set { _alpha = value; }
        }

        public Color Color
        {
            set { _color = value; }
        }

        protected override void UpdateBounding()
        {
            // The single-line height is the font's line height, or 1 before a font is set.
            var height = _fontFile == null ? 1f : _fontFile.Common.LineHeight;
            var width = 0f;
            if (_characterMap != null && _text != null)
            {
                // Characters missing from the font add no width. For AB with advances 10 and 12 at
                // ScaleX 1, the width is 22; kerning and letter spacing are not counted here.
                foreach (var c in _text)
                {
                    if (_characterMap.TryGetValue(c, out var fc))
                        width += fc.XAdvance * fc.ScaleX;
                }
            }
            // Multiline uses MaxSymbolWidth when it is positive and otherwise keeps the current
            // Width. Its height is measured from the wrapped text only when that width is set and
            // a font is loaded; otherwise the current Height is kept.
            var w = _isMultiline ? (_maxSymbolWidth > 0 ? _maxSymbolWidth : Width) : width;
            var h = _isMultiline ? (_maxSymbolWidth > 0 && _characterMap != null ? _MeasureMultilineHeight(w) : Height) : height;
            UpdateBoundingBase(w, h);
        }

        /// <summary>
        /// Height of the text wrapped at limitW as RenderMultiline wraps it: at spaces, and at
        /// newlines, a word wider than the row staying on it.
        /// </summary>
        float _MeasureMultilineHeight(float limitW)
        {
            // Each row break adds the line height, the extra offset and _lineSpacing, and the last
            // row adds only the line height: for two rows at height 20, offset 2 and spacing 3,
            // the result is 25 + 22 = 47.
            float lineHeight = _fontFile.Common.LineHeight + _extraLineOffset;
            float rowY = 0;
            float rowSpaceX = 0;
            for (var i = 0; _text != null && i < _text.Length; i++)
            {
                var c = _text[i];
                if (c == '\n')
                {
                    rowY += lineHeight + _lineSpacing;
                    rowSpaceX = 0;
                    continue;
                }
                // A space measures itself plus the word after it, up to the next character with a
                // code at or below that of a space; a newline or a control character ends the word
                // too.
                if (c == ' ')
                {
                    var wordWidth = 0f;
                    var wordEnd = i;
                    do
                    {
                        if (_characterMap.TryGetValue(_text[wordEnd], out var wc))
                            wordWidth += wc.XAdvance * wc.ScaleX;
                        wordEnd++;
                    }
                    while (wordEnd < _text.Length && _text[wordEnd] > ' ');
                    // With limitW 100, a row already 80 wide and a space-plus-word 30 wide, 110 >
                    // 100, so a new row starts and the space is dropped.
                    if (rowSpaceX > 0 && rowSpaceX + wordWidth > limitW)
                    {
                        rowY += lineHeight + _lineSpacing;
                        rowSpaceX = 0;
                        continue;
                    }
                }
                if (_characterMap.TryGetValue(c, out var fc))
                {
                    var nc = i < _text.Length - 1 ? _text[i + 1] : default;
                    var kerning = _fontFile.Kernings.FirstOrDefault((x) => x.First == c && x.Second == nc);
                    rowSpaceX += (fc.XAdvance + (kerning?.Amount ?? 0)) * fc.ScaleX;
                }
            }
            return rowY + lineHeight;
        }

        /// <summary>
        /// This class does not support non-proportional scale. The scale can only be identical for X and Y dimmensions.
        /// </summary>
        public override void SetScale(float scaleX, float scaleY)
        {
            Debug.Assert(System.Math.Abs(scaleX - scaleY) < 0.001f, "This class does not support non-proportional scale. The scale can only be identical for X and Y dimmensions.");
            base.SetScale(scaleX, scaleY);
        }

        protected internal override void Render(RenderContext renderContext)
        {
            // Re-reading through LocaleText stores the new version as well, so the text is
            // refreshed once per locale change.
            if (_localeKey != null && _localeVersion != LocalizationService.Version)
                LocaleText = _localeKey;
            _Render(renderContext);
        }

        private void _Render(RenderContext renderContext)
        {
            if (_isMultiline)
            {
                RenderMultiline(renderContext);
                return;
            }

            RenderSingleline(renderContext);
        }

        private void RenderSingleline(RenderContext renderContext)
        {
            // The first pass only measures the string, so that alignment can place it before
            // anything is drawn.
            var size = Vector2.Zero;

            int i = 0;
            while (i < _text.Length)
            {
                var c = _text[i];
                if (_characterMap.TryGetValue(c, out var fc))
                {
                    var nc = i < _text.Length - 1 ? _text[i + 1] : default;
                    var kerning = _fontFile.Kernings.FirstOrDefault((x) => x.First == c && x.Second == nc);

                    // The height is the line's height, so glyphs keep their place on it.
                    size.Y = _fontFile.Common.LineHeight;
                    // The last glyph adds no kerning or letter spacing. For example, with "AV", A
                    // adds (XAdvance + kern) * ScaleX + _lineSpacing and V adds XAdvance * ScaleX.
                    if (i < _text.Length - 1) size.X += (fc.XAdvance + (kerning?.Amount ?? 0)) * fc.ScaleX + _lineSpacing;
                    else size.X += fc.XAdvance * fc.ScaleX;
                }
                else Logger.LogIf(true, c + " ;" + _fontName + " ;" + _fontFile.FileName);

                i++;
            }

            // Aligns within the parent's world box, or within the node's own box when it has no
            // parent.
            var bounds = Parent == null ? WorldBounds : Parent.WorldBounds;
            var parentSize = new Vector2(bounds.Width, bounds.Height);

            var pos = Vector2.Zero;
            // pos is an offset from the box's centre. In a 200-wide box with text 60 wide, Left
            // gives -100, Center gives -30 and Right gives 40; vertical alignment works the same
            // way with the line height.
            switch (_textAlignH)
            {
                case HorizontalAlignment.Left:
                    pos.X = -parentSize.X / 2;
                    break;
                case HorizontalAlignment.Center:
                    pos.X = -size.X / 2;
                    break;
                case HorizontalAlignment.Right:
                    pos.X = parentSize.X / 2 - size.X;
                    break;
            }
            switch (_textAlignV)
            {
                case VerticalAlignment.Top:
                    pos.Y = -parentSize.Y / 2;
                    break;
                case VerticalAlignment.Center:
                    pos.Y = -size.Y / 2;
                    break;
                case VerticalAlignment.Bottom:
                    pos.Y = parentSize.Y / 2 - size.Y;
                    break;
            }

            // Box corner plus half its size plus the offset: with MinX 0, width 200 and Center
            // alignment, the pen starts at X 70.
            var penPosition = new Vector2(bounds.MinX, bounds.MinY) + parentSize * 0.5f + pos;

            i = 0;
            while (i < _text.Length)
            {
                var c = _text[i];

                if (_characterMap.TryGetValue(c, out var fc))
                {
                    var nc = i < _text.Length - 1 ? _text[i + 1] : default;
                    var kerning = _fontFile.Kernings.FirstOrDefault((x) => x.First == c && x.Second == nc);

                    if (i != 0)
                    {
                        RenderChar(renderContext, fc, penPosition);
                    }
                    else
                    {
                        // The first glyph's XOffset is taken back so that its left edge sits on
                        // the pen, cancelling the offset RenderChar adds.
                        penPosition.X -= fc.XOffset * fc.ScaleX;
                        RenderChar(renderContext, fc, penPosition);
                    }
                    // Here _lineSpacing works as extra spacing between letters, as in the
                    // measuring pass above.
                    penPosition.X += (fc.XAdvance + (kerning?.Amount ?? 0)) * fc.ScaleX + _lineSpacing;
                }
                else
                {
                    Logger.LogIf(true, c + " ;" + _fontName + " ;" + _fontFile.FileName);
                }
                i++;
            }
        }

        private void RenderMultiline(RenderContext renderContext)
        {
            // Wraps and draws inside the node's own world box, starting at its corner (MinX,
            // MinY).
            var bounds = WorldBounds;
            float limitW = bounds.Width;
            float limitH = bounds.Height;
            float lineHeight = _fontFile.Common.LineHeight + _extraLineOffset;
            var rowStart = new Vector2(bounds.MinX, bounds.MinY);
            var rowPosition = rowStart;
            float rowSpaceX = 0;
            var i = 0;

            while (i < _text.Length)
            {
                var c = _text[i];

                if (c == '\n')
                {
                    //newline
                    rowPosition.X = rowStart.X;
                    // Rows step by the line height, the extra offset and _lineSpacing, as in
                    // _MeasureMultilineHeight; the two have to stay in step or the bounds won't
                    // match what is drawn.
                    rowPosition.Y += lineHeight + _lineSpacing;
                    rowSpaceX = 0;
                    i++;
                    continue;
                }

                if (c == ' ')
                {
                    // width of the space and of the word behind it
                    var wordWidth = 0f;
                    var wordEnd = i;
                    do
                    {
                        if (_characterMap.TryGetValue(_text[wordEnd], out var wc))
                            wordWidth += wc.XAdvance * wc.ScaleX;
                        wordEnd++;
                    }
                    while (wordEnd < _text.Length && _text[wordEnd] > ' ');

                    // The wrapping space is skipped instead of being drawn at the start of the new
                    // row.
                    if (rowSpaceX > 0 && rowSpaceX + wordWidth > limitW)
                    {
                        //WRAP
                        rowPosition.X = rowStart.X;
                        rowPosition.Y += lineHeight + _lineSpacing;
                        rowSpaceX = 0;
                        i++;
                        continue;
                    }
                }

                if (_characterMap.TryGetValue(c, out var fc))
                {
                    var nc = i < _text.Length - 1 ? _text[i + 1] : default;
                    var kerning = _fontFile.Kernings.FirstOrDefault((x) => x.First == c && x.Second == nc);

                    // Unlike the single-line pass, no XOffset correction is applied at the start
                    // of a row.
                    RenderChar(renderContext, fc, rowPosition);

                    var advance = (fc.XAdvance + (kerning?.Amount ?? 0)) * fc.ScaleX;
                    rowPosition.X += advance;
                    rowSpaceX += advance;
                }
                else Logger.LogIf(true, c + " ;" + _fontName + " ;" + _fontFile.FileName);

                i++;
            }

            // Height of all rows, from the top of the first to the bottom of the last; a drag can
            // only start when this exceeds the box height.
            var textHeight = rowPosition.Y + lineHeight - rowStart.Y;

            // Scrolling is checked while drawing. A drag starts only when the text is taller than
            // the region, and each frame the node's Y moves by the change in the cursor's Y in
            // the camera's world units.
            if (_isVerticalScrollingEnabled)
            {
                var mouse = Mouse.GetState();
                var camera = renderContext.CameraFrustum;
                // Maps the cursor's back-buffer Y to world units: for a camera 1000 high from MinY
                // 0 and a 500-pixel back buffer, cursor Y 100 becomes world Y 200.
                var mouseY = (int)(camera.MinY + mouse.Y * camera.Height / renderContext.GraphicsDevice.PresentationParameters.BackBufferHeight);
                // A press while not scrolling starts a drag only if the text overflows; holding
                // the button keeps the drag going, and releasing it ends it.
                if (mouse.LeftButton == ButtonState.Pressed && !_isScrolling)
                {
                    if (textHeight > limitH)
                    {
                        _isScrolling = true;
                        _scrollingPosY = mouseY;
                    }
                }
                else if (mouse.LeftButton == ButtonState.Released)
                {
                    _isScrolling = false;
                }

                if (_isScrolling)
                {
                    // Cursor movement since the last frame: going from 200 to 215 adds 15 to the
                    // node's local Y.
                    var posY = mouseY - _scrollingPosY;
                    _scrollingPosY = mouseY;

                    if (posY != 0)
                        Y = LocalBounds.MinY + posY;
                }
            }
        }

        void RenderChar(RenderContext renderContext, FontChar fc, Vector2 pos)
        {
            // The source is the glyph's cell in the atlas; the offset and the drawn size use the
            // glyph's own ScaleX and ScaleY, and the colour is multiplied by alpha.
            var source = new Rectangle(fc.X, fc.Y, fc.Width, fc.Height);
            var offset = new Vector2(fc.XOffset * fc.ScaleX, fc.YOffset * fc.ScaleY);
            renderContext.SpriteBatch.Draw(_fontTexture, pos + offset, source, _color * _alpha, 0f, Vector2.Zero, new Vector2(fc.ScaleX, fc.ScaleY), SpriteEffects.None, 0f);
        }
    }
}
