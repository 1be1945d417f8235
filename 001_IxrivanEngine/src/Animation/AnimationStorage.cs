using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Animation
{
    public partial class AnimationStorage : GameComponent
    {
        private readonly Dictionary<string, object> _animations = new Dictionary<string, object>();

        public AnimationStorage(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Keeps the animation under the name, in place of one stored there before.
        /// </summary>
        public void Add<T>(string name, AnimationBase<T> animation)
        {
            _animations[name] = animation;
        }

        /// <summary>
        /// The animation of that name, or null when there is none of that value type.
        /// </summary>
        public AnimationBase<T> Get<T>(string name)
        {
            object animation;
            return _animations.TryGetValue(name, out animation) ? animation as AnimationBase<T> : null;
        }

        public void Clear()
        {
            _animations.Clear();
        }

        #region Destructors
        /// <summary>
        /// An explicit Dispose lets the stored animations go.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
