using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// Something the AnimationManager updates each frame until it reports it has ended.
    /// </summary>
    public abstract class AnimationPlayerBase
    {
        public bool IsEnded { get; protected set; }

        public abstract void Update(GameTime gameTime);

        /// <summary>
        /// Ends the player where it is; the manager drops it at its next update.
        /// </summary>
        public void Stop()
        {
            IsEnded = true;
        }
    }
}
