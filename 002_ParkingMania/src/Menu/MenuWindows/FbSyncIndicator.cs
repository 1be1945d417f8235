using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A cloud icon that shows sync in progress, failed or succeeded.
    /// </summary>
    public sealed class FbSyncIndicator : Window, IDisposable
    {
        public FbSyncIndicator()
        {
            // All three images are created up front; showing a state means switching their
            // visibility, not loading images.
            _syncImg = _AddImage("cloud_img_sync");
            _syncFailImg = _AddImage("cloud_img_x");
            _syncSuccessImg = _AddImage("cloud_img_check");
        }

        private Image _AddImage(string imageName)
        {
            var image = new Image(imageName);
            AddChild(image);
            return image;
        }

        #region IDisposable

        //========================================================================
        public void Dispose()
        {
            // Stops any running animation first, so no callback touches the images after disposal.
            _StopAnimation();
        }
        //========================================================================
        private void _StopAnimation()
        {
        }
        //========================================================================
        private void _Hide()
        {
        }
        //========================================================================
        private void _StartAnimation(AnimationBase<float> animation, Action<float> setFunction)
        {
        }
        //========================================================================
        private void _StartSyncAnimation(float animTime)
        {
        }
        //========================================================================
        private void _StartEndAnimation(Image image, float animTime)
        {
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnFbSyncStateChanged(FbSyncState newState)
        {
        }
        //========================================================================

        private const float IN_PROGRESS_LOGIN_ANIM_MS = 2000f;
        /// <summary>
        /// Timings in milliseconds for each progress phase; login runs slowest at 2000, sync
        /// fastest at 500.
        /// </summary>
        private const float IN_PROGRESS_CHECK_ANIM_MS = 1000f;
        private const float IN_PROGRESS_SYNC_ANIM_MS = 500f;
        /// <summary>
        /// A finished state stays visible 2000 ms before its 1000 ms fade.
        /// </summary>
        private const float WAIT_ANIM_DELAY = 2000f;
        private const float FADE_ANIM_MS = 1000f;

        private Image _syncImg;
        private Image _syncFailImg;
        private Image _syncSuccessImg;

        /// <summary>
        /// Only one animation runs at a time; starting another should stop this one first.
        /// </summary>
        private AnimationPlayerBase _currentAnim;
        /// <summary>
        /// Starts at Idle so the first real state is treated as a change.
        /// </summary>
        private FbSyncState _lastState = FbSyncState.Idle;
    }
}
