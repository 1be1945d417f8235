using Ixrivan.Engine.Services.Input;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// The constructor is internal, so only engine code creates these. Handlers receive them and
    /// may set Handled.
    /// </summary>
    public class GestureEventArgs
    {
        private readonly Gesture _gesture;
        private readonly Window _source;

        internal GestureEventArgs(Gesture gesture, Window source)
        {
        }

        public Gesture Gesture { get { return null; } }
        public Window Source { get { return null; } }

        public bool Handled { get; set; }
    }
}
