/*
 * Looks up a SpriteFont by name through an indexer.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Managers
{
    public interface IFontManager
    {
        SpriteFont this[string fontName] { get; }
    }
}
