using System;
using Microsoft.Xna.Framework;
using ParkingMania.Parts;

namespace ParkingMania.States.Game
{
    /// <summary>
    /// The camera keeps to the car while it is zoomed in on it, as it is from the start; zoomed
    /// out (the magnifier), it shows the whole level. The custom callback is told where the
    /// camera went.
    /// </summary>
    public partial class CameraController
    {
        public delegate void CameraCallback(Vector2 cameraPosition);

        private CameraCallback _customCameraCallback;

        private bool _isZoomed = true;

        public bool IsZoomed
        {
            get { return _isZoomed; }
            set
            {
                _isZoomed = value;
                var view = GameView.Instance;
                var size = GameView.ViewSize;
                view.Camera.Zoom = value ? 1 : Math.Max(1, Math.Max(view.Bounds.Width / size.X, view.Bounds.Height / size.Y));
                view.Camera.Position = value ? LevelService.Instance.CarBunch.Position : view.Bounds.Center.ToVector2();
            }
        }

        /// <summary>
        /// Called once the camera has moved for the frame.
        /// </summary>
        public void OnCameraMoved()
        {
            if (_customCameraCallback != null)
                _customCameraCallback(GameView.Instance.Camera.Position);
        }
    }
}
