/*
 * Carries a gesture and its source window to gesture handlers; both are fixed when the engine
 * builds it, and Handled is the only settable member.
 */
using Ixrivan.Engine.Services.Input;

namespace Ixrivan.Engine.Gui
{
    public class GestureEventArgs
    {
        private readonly Gesture _gesture;
        private readonly Window _source;

        internal GestureEventArgs(Gesture gesture, Window source)
        {
            _gesture = gesture;
            _source = source;
        }

        public Gesture Gesture { get { return _gesture; } }
        public Window Source { get { return _source; } }

        public bool Handled { get; set; }
    }
}
