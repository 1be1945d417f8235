using Microsoft.Xna.Framework;

namespace ParkingMania.States.Game
{
    /// <summary>
    /// The camera keeps to the car while it is zoomed in on it, as it is from the start; the
    /// custom callback is told where the camera went.
    /// </summary>
    public partial class CameraController
    {
        public delegate void CameraCallback(Vector2 cameraPosition);

        private CameraCallback _customCameraCallback;

        private bool _isZoomed = true;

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
