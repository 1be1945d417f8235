using System.Collections.Generic;
using System.IO;
using BmFontSerializer;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Managers
{
    /// <summary>
    /// Bitmap fonts by name: the BMFont XML description Content/Fonts/&lt;name&gt;.fnt and its
    /// first page, an image beside it. A font is read once.
    /// </summary>
    public class BitmapFontManager : IBitmapFontManager
    {
        public const string FOLDER = "Fonts/";

        private readonly TextureManager _textureManager;
        private readonly Dictionary<string, BitmapFont> _fonts = new Dictionary<string, BitmapFont>();

        public BitmapFontManager(TextureManager textureManager)
        {
            _textureManager = textureManager;
        }

        /// <summary>
        /// Throws FileNotFoundException for a font without a description.
        /// </summary>
        public BitmapFont this[string fontName]
        {
            get
            {
                BitmapFont font;
                if (!_fonts.TryGetValue(fontName, out font))
                {
                    var fileName = FOLDER + fontName + ".fnt";
                    FontFile fontFile;
                    using (var stream = TitleContainer.OpenStream(Path.Combine(TextureManager.FOLDER, fileName)))
                        fontFile = FontLoader.Load(stream, fileName);
                    font = new BitmapFont(fontFile, _textureManager[FOLDER + fontFile.Pages[0].File]);
                    _fonts.Add(fontName, font);
                }
                return font;
            }
        }
    }
}
