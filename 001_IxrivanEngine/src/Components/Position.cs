using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Components
{
    /// <summary>
    /// Where a bunch is: its body's position when it has one, else the place it was put at.
    /// </summary>
    public class Position
    {
        private readonly Bunch _bunch;
        private Vector2 _vect2;

        public Position(Bunch bunch, Vector2 vect2)
        {
            _bunch = bunch;
            _vect2 = vect2;
        }

        public Vector2 Vect2
        {
            get
            {
                var physics = _bunch.Component<Physics>();
                return physics != null ? physics.Body.Position : _vect2;
            }
            set
            {
                _vect2 = value;
                var physics = _bunch.Component<Physics>();
                if (physics != null)
                    physics.Body.Position = value;
            }
        }
    }
}
