using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Element.NineSprites;
using Ixrivan.Engine.Gui.Element.Sprite;
using Ixrivan.Engine.Gui.Animation;
using Ixrivan.Engine.Gui.Element.Text;
using Ixrivan.Engine.Gui.Widget;
using Ixrivan.Engine.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Animation
{
    public partial class AnimationStorage : GameComponent
    {
        #region Destructors
        /// <summary>
        /// Clear runs only on the finalizer path (disposing false), not on an explicit Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                Clear();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
