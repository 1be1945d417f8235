/*
 * Base for handlers bound to one key; subclasses implement Call with the press state and repeat
 * count, and the two delegate shapes fit callbacks with and without a repeat count.
 */
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Input
{
    public abstract class KeyHandler : InputHandler
    {
        public delegate bool SimpleKeyHandlerDelegate(Keys key, bool isPressed);
        public delegate bool RepeatedKeyHandlerDelegate(Keys key, bool isPressed, int repeatCount);

        public Keys Key { private set; get; }

        protected KeyHandler(string name, Keys key)
            : base(name)
        {
            Key = key;
        }

        internal abstract bool Call(bool isPressed, int repeatCount);
    }
}
