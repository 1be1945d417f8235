using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Managers
{
    /// <summary>
    /// Frames of the texture atlases: each XML file under Content/Atlases names its atlas image
    /// and lists its frames,
    /// &lt;atlas image="Atlases/gui.png"&gt;&lt;frame name="dot" x="0" y="0" width="16" height="16" /&gt;&lt;/atlas&gt;.
    /// The atlases are read at the first lookup.
    /// </summary>
    public class AtlasManager
    {
        public const string FOLDER = "Content/Atlases";

        private readonly TextureManager _textureManager;
        private Dictionary<string, KeyValuePair<string, Rectangle>> _frames;

        public AtlasManager(TextureManager textureManager)
        {
            _textureManager = textureManager;
        }

        /// <summary>
        /// The frame of that name, or null when no atlas holds it.
        /// </summary>
        public AtlasImage this[string imageName]
        {
            get
            {
                if (_frames == null)
                    _frames = _ReadAtlases();
                KeyValuePair<string, Rectangle> frame;
                if (!_frames.TryGetValue(imageName, out frame))
                    return null;
                var texture = _textureManager[frame.Key];
                return texture == null ? null : new AtlasImage(texture, frame.Value);
            }
        }

        private static Dictionary<string, KeyValuePair<string, Rectangle>> _ReadAtlases()
        {
            var frames = new Dictionary<string, KeyValuePair<string, Rectangle>>();
            var folder = Path.Combine(System.AppContext.BaseDirectory, FOLDER);
            if (!Directory.Exists(folder))
                return frames;
            foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f))
            {
                var atlas = XDocument.Load(file).Root;
                var image = (string)atlas.Attribute("image");
                foreach (var frame in atlas.Elements("frame"))
                {
                    var rectangle = new Rectangle((int)frame.Attribute("x"), (int)frame.Attribute("y"), (int)frame.Attribute("width"), (int)frame.Attribute("height"));
                    frames[(string)frame.Attribute("name")] = new KeyValuePair<string, Rectangle>(image, rectangle);
                }
            }
            return frames;
        }
    }
}
