using System;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// The wheel turns with the finger round its centre: by as much as the finger has gone round
    /// since it took the wheel.
    /// </summary>
    public partial class RotatingWheel
    {
        private float _grabTouchAngle;
        private float _grabWheelAngle;
        private float _lastTouchAngle;
        private float _turned;

        private void _Grab(Touch touch)
        {
            _grabTouchAngle = _lastTouchAngle = _TouchAngle(touch);
            _grabWheelAngle = _angle;
            _turned = 0;
        }

        /// <summary>
        /// The wheel's angle for where the finger is now; going on past half a turn adds up.
        /// </summary>
        private float CalcAngle(Touch touch)
        {
            float touchAngle = _TouchAngle(touch);
            _turned += MathHelper.WrapAngle(touchAngle - _lastTouchAngle);
            _lastTouchAngle = touchAngle;
            return _grabWheelAngle + _turned;
        }

        private float _TouchAngle(Touch touch)
        {
            var bounds = _rotWheelControl.RenderNode.WorldBounds;
            var fromCentre = touch.Position - new Vector2((bounds.MinX + bounds.MaxX) / 2, (bounds.MinY + bounds.MaxY) / 2);
            return (float)Math.Atan2(fromCentre.Y, fromCentre.X);
        }

        /// <summary>
        /// Windows turn round their top-left corner, so the image moves for its centre to stay.
        /// </summary>
        private void _TurnImage(float angle)
        {
            var half = _rotWheelControl.Size / 2;
            Image.Position = half - Vector2.Transform(half, Matrix.CreateRotationZ(angle));
            Image.RotationInDegrees = MathHelper.ToDegrees(angle);
        }
    }
}
