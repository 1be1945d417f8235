using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Controller
{
    /// <summary>
    /// Holds the current controller and drives it: it is entered when it becomes current,
    /// updated and rendered each frame, and left and unloaded when another one replaces it or
    /// the service is disposed.
    /// </summary>
    public class ControllerService : DrawableGameComponent
    {
        private Controller _current;

        public ControllerService(Game game)
            : base(game)
        {
        }

        public Controller Current
        {
            get { return _current; }
            set
            {
                if (_current == value)
                    return;
                var previous = _current;
                _current = value;
                if (previous != null)
                    previous.Unload();
                if (_current != null)
                    _current.Enter();
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (_current != null)
                _current.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (_current != null)
                _current.Render(gameTime);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Current = null;
            base.Dispose(disposing);
        }
    }
}
