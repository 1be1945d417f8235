/*
 * Adjusts how far the camera may trail the player's car on each level-model update, from
 * subscription in the constructor until Dispose. When zoomed and not frozen, it compares the
 * car-to-camera distance with the level's limit. Once the car is past that limit, the slave
 * controller's smoothing distance and maximum are both set to the limit; within it, the smoothing
 * distance is set to -1 and the maximum keeps the limit. When _isBackwards is set and the car is
 * moving backwards under a non-negative backwards limit, that limit is used instead.
 */
using System;
using Microsoft.Xna.Framework;
using ParkingMania.Utils;
using ParkingMania.Parts;

namespace ParkingMania.States.Game
{
    public partial class CameraController : IDisposable
    {
        private ParkingMania.Model.LevelModel _levelModel;
        private bool _isBackwards = false;
        /// <summary>
        /// The first zoomed update sets SpeedDown to 1000, and only that once.
        /// </summary>
        private bool _isFirstSmooth = true;

        public CameraController(ParkingMania.Model.LevelModel levelModel)
        {
            _levelModel = levelModel;
            // Dispose must undo this, or the model keeps the controller referenced and updating.
            _levelModel.Updated += _OnLevelModelUpdated;
        }

        public CameraController.CameraCallback CustomCameraCallback { set { _customCameraCallback = value; } }

        public bool IsFreezed { set; private get; }

        public void Dispose()
        {
            _levelModel.Updated -= _OnLevelModelUpdated;
        }

        /// <summary>
        /// Locks on this instance, unlike _OnUpdated, which calls _Update without a lock.
        /// </summary>
        private void _OnLevelModelUpdated(GameTime time) { lock (this) { _Update(); } }

        private void _OnUpdated(GameTime time) { _Update(); }

        private void _Update()
        {
            if (!_isZoomed) 
                return;
            if (IsFreezed)
                return;
            
            Vector2 diff = LevelService.Instance.CarBunch.Position - GameView.Instance.Camera.Position;
            var distance = diff.Length();

            if(_isFirstSmooth) {
                GameView.Instance.SlaveController.SpeedDown = 1000;
                _isFirstSmooth = false;
            }

            // At exactly the limit neither branch runs, and the previous values stay.
            if (distance > _levelModel.LevelData.CameraMaxDistance && !_isBackwards)
            {
                GameView.Instance.SlaveController.SmoothMaxDistance = _levelModel.LevelData.CameraMaxDistance;
                GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.CameraMaxDistance;
            }

            if (distance < _levelModel.LevelData.CameraMaxDistance && !_isBackwards)
            {
                GameView.Instance.SlaveController.SmoothMaxDistance = -1;
                GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.CameraMaxDistance;
            }

            // With a negative backwards limit, or a car not moving backwards, the forward limit
            // applies.
            if (_isBackwards && _levelModel.CurrentPlayerCarBunch.IsMovingBackwards &&
                _levelModel.LevelData.BackwardsCameraMaxDistance >= 0)
            {
                if (distance > _levelModel.LevelData.BackwardsCameraMaxDistance && _isBackwards)
                {
                    GameView.Instance.SlaveController.SmoothMaxDistance = _levelModel.LevelData.BackwardsCameraMaxDistance;
                    GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.BackwardsCameraMaxDistance;
                }

                if (distance < _levelModel.LevelData.BackwardsCameraMaxDistance && _isBackwards)
                {
                    GameView.Instance.SlaveController.SmoothMaxDistance = -1;
                    GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.BackwardsCameraMaxDistance;
                }
            }
            else if(_isBackwards)
            {
                if (distance > _levelModel.LevelData.CameraMaxDistance && _isBackwards)
                {
                    GameView.Instance.SlaveController.SmoothMaxDistance = _levelModel.LevelData.CameraMaxDistance;
                    GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.CameraMaxDistance;
                }

                if (distance < _levelModel.LevelData.CameraMaxDistance && _isBackwards)
                {
                    GameView.Instance.SlaveController.SmoothMaxDistance = -1;
                    GameView.Instance.SlaveController.MaxDistance = _levelModel.LevelData.CameraMaxDistance;
                }
            }
        }
    }
}
