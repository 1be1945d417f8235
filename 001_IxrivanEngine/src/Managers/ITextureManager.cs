/*
 * Texture lookup by name through an indexer, plus removal by name.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Managers
{
    public interface ITextureManager
    {
        Texture2D this[string textureName] { get; }

        void RemoveTexture(string name);
    }
}
