/*
 * Key handler that passes every call, repeats included, to its delegate with the key, the press
 * state and the repeat count. SimpleKeyHandler, by contrast, consumes repeats itself.
 */
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Input
{
    internal class RepeatedKeyHandler : KeyHandler
    {
        private readonly KeyHandler.RepeatedKeyHandlerDelegate _repeatedAction;

        public RepeatedKeyHandler(string name, Keys key, KeyHandler.RepeatedKeyHandlerDelegate repeatedAction)
            : base(name, key)
        {
            _repeatedAction = repeatedAction;
        }

        internal override bool Call(bool isPressed, int repeatCount)
        {
            return _repeatedAction(Key, isPressed, repeatCount);
        }
    }
}
