/*
 * Reads PNG textures from Content through the title container and caches each under the name it
 * was asked for, so later lookups of that name return the same Texture2D. The indexer loads on a
 * miss and caches only a successful load, so a missing file is tried and logged again on every
 * lookup. RemoveTexture drops a texture from the cache and disposes it.
 */
using System.Collections.Generic;
using System.IO;
using Ixrivan.Engine.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Managers
{
    /// <summary>
    /// Textures read from PNG files under Content, by their path there; ".png" is added to a name
    /// without an extension. A texture is read once and kept until it is removed.
    /// </summary>
    public class TextureManager : ITextureManager
    {
        public const string FOLDER = "Content";

        private readonly GraphicsDevice _graphicsDevice;
        /// <summary>
        /// Keys are the names exactly as requested, so "dot" and "dot.png" are cached as two
        /// textures read from one file.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
        private readonly ILogger _log = LoggerFactory.CreateLogger(typeof(TextureManager));

        public TextureManager(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Null, with an error logged, when the file is missing.
        /// </summary>
        public Texture2D this[string textureName]
        {
            get
            {
                Texture2D texture;
                if (!_textures.TryGetValue(textureName, out texture))
                {
                    texture = _Load(textureName);
                    if (texture != null)
                        _textures.Add(textureName, texture);
                }
                return texture;
            }
        }

        public void RemoveTexture(string name)
        {
            Texture2D texture;
            if (_textures.TryGetValue(name, out texture))
            {
                _textures.Remove(name);
                // The texture leaves the cache before it is disposed, so the next lookup of that
                // name reads the file again. Holders of the old instance must stop using it.
                texture.Dispose();
            }
        }

        private static string _FileName(string textureName)
        {
            // Example: "Images/dot" becomes "dot.png" under Images in Content, while
            // "Atlases/gui.png" keeps its extension.
            var fileName = Path.HasExtension(textureName) ? textureName : textureName + ".png";
            return Path.Combine(FOLDER, fileName);
        }

        private Texture2D _Load(string textureName)
        {
            try
            {
                // Only a missing file or folder is caught. Any other exception from opening or
                // decoding reaches the caller.
                using (var stream = TitleContainer.OpenStream(_FileName(textureName)))
                    return Texture2D.FromStream(_graphicsDevice, stream);
            }
            catch (FileNotFoundException)
            {
                _log.LogError("Texture not found: " + textureName);
                return null;
            }
            catch (DirectoryNotFoundException)
            {
                _log.LogError("Texture not found: " + textureName);
                return null;
            }
        }
    }
}
