using System.Collections.Generic;
using Ixrivan.Engine.Gui;

namespace Ixrivan.Engine.Managers
{
    /// <summary>
    /// Images by name: a frame of an atlas, else the whole PNG of that name under Content/Images.
    /// </summary>
    public class ImageManager
    {
        public const string FOLDER = "Images/";

        private readonly AtlasManager _atlasManager;
        private readonly TextureManager _textureManager;
        private readonly Dictionary<string, AtlasImage> _images = new Dictionary<string, AtlasImage>();

        public ImageManager(AtlasManager atlasManager, TextureManager textureManager)
        {
            _atlasManager = atlasManager;
            _textureManager = textureManager;
        }

        /// <summary>
        /// Null when neither an atlas nor a file has the image.
        /// </summary>
        public AtlasImage this[string imageName]
        {
            get
            {
                AtlasImage image;
                if (!_images.TryGetValue(imageName, out image))
                {
                    image = _atlasManager[imageName];
                    if (image == null)
                    {
                        var texture = _textureManager[FOLDER + imageName];
                        image = texture == null ? null : new AtlasImage(texture);
                    }
                    if (image != null)
                        _images.Add(imageName, image);
                }
                return image;
            }
        }
    }
}
