using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Managers
{
    /// <summary>
    /// Sprite fonts by name, built from the bitmap font of that name: its glyphs, kerning and line
    /// height, drawn at the glyphs' scale 1.
    /// </summary>
    public class FontManager : IFontManager
    {
        private readonly IBitmapFontManager _bitmapFontManager;
        private readonly Dictionary<string, SpriteFont> _fonts = new Dictionary<string, SpriteFont>();

        public FontManager(IBitmapFontManager bitmapFontManager)
        {
            _bitmapFontManager = bitmapFontManager;
        }

        public SpriteFont this[string fontName]
        {
            get
            {
                SpriteFont font;
                if (!_fonts.TryGetValue(fontName, out font))
                {
                    font = _Build(_bitmapFontManager[fontName]);
                    _fonts.Add(fontName, font);
                }
                return font;
            }
        }

        /// <summary>
        /// A glyph's cropping places it in its cell at the BMFont offsets; SpriteFont's kerning
        /// vector (left bearing, width, right bearing) adds up to the glyph's advance.
        /// </summary>
        private static SpriteFont _Build(Gui.BitmapFont bitmapFont)
        {
            var file = bitmapFont.FontFile;
            var chars = file.Chars.Where(c => c.ID <= char.MaxValue).OrderBy(c => c.ID).ToList();
            var glyphBounds = chars.Select(c => new Rectangle(c.X, c.Y, c.Width, c.Height)).ToList();
            var cropping = chars.Select(c => new Rectangle(c.XOffset, c.YOffset, c.XAdvance, file.Common.LineHeight)).ToList();
            var characters = chars.Select(c => (char)c.ID).ToList();
            var kerning = chars.Select(c => new Vector3(0, c.Width, c.XAdvance - c.Width)).ToList();
            char? defaultCharacter = characters.Contains('?') ? '?' : (char?)null;
            return new SpriteFont(bitmapFont.FontTexture, glyphBounds, cropping, characters, file.Common.LineHeight, 0f, kerning, defaultCharacter);
        }
    }
}
