/*
 * Pairs a deserialized BMFont description with its page texture; the constructor stores both as
 * given, and only subclasses may replace either through the protected setters.
 */
using Microsoft.Xna.Framework.Graphics;
using BmFontSerializer;

namespace Ixrivan.Engine.Gui
{
    public class BitmapFont
    {
        private FontFile _fontFile;
        private Texture2D _fontTexture;

        public BitmapFont(FontFile fontFile, Texture2D fontTexture)
	    {
            _fontFile = fontFile;
            _fontTexture = fontTexture;
        }

        public FontFile FontFile { protected set { _fontFile = value; } get { return _fontFile; } }
        public Texture2D FontTexture { protected set { _fontTexture = value; } get { return _fontTexture; } }
    }
}
