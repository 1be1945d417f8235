using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Input
{
    internal class SimpleKeyHandler : KeyHandler
    {
        /// <summary>
        /// Callback for a single key press.
        /// </summary>
        private readonly KeyHandler.SimpleKeyHandlerDelegate _simpleAction;
        private bool _willConsumeFutureRepeats;

        public SimpleKeyHandler(string name, Keys key, KeyHandler.SimpleKeyHandlerDelegate simpleAction)
            : base(name, key)
        {
            _simpleAction = simpleAction;
        }

        /// <summary>
        /// The action gets the press and the release only. The repeats of a press that it handled
        /// are consumed here, so they reach no other handler.
        /// </summary>
        internal override bool Call(bool isPressed, int repeatCount)
        {
            if (repeatCount > 0)
                return _willConsumeFutureRepeats;
            var handled = _simpleAction(Key, isPressed);
            _willConsumeFutureRepeats = isPressed && handled;
            return handled;
        }
    }
}
