/*
 * Shows the progress of Facebook sync as a small cloud that follows FbManager.SyncStateChanged.
 * The three in-progress states spin the sync cloud, at a speed picked per state; Ok and Fail show
 * the check or the cross for a while and then fade it out; any other state stops and hides
 * everything. One animation player at a time is kept in _currentAnim, and starting any animation
 * stops the one before.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Menu.MenuWindows
{
    public sealed class FbSyncIndicator : Window, IDisposable
    {
        public FbSyncIndicator()
        {
            _syncImg = _AddImage("cloud_img_sync");
            _syncFailImg = _AddImage("cloud_img_x");
            _syncSuccessImg = _AddImage("cloud_img_check");
            // The control takes the sync image's size.
            Size = _syncImg.Size;
            // All images start hidden until the first state change.
            _Hide();
            // FbManager holds this handler until Dispose removes it.
            FbManager.SyncStateChanged += _OnFbSyncStateChanged;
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
            _StopAnimation();
            FbManager.SyncStateChanged -= _OnFbSyncStateChanged;
        }
        //========================================================================
        private void _StopAnimation()
        {
            if (_currentAnim != null)
            {
                _currentAnim.Stop();
                _currentAnim = null;
            }
        }
        //========================================================================
        private void _Hide()
        {
            _syncImg.Hide();
            _syncFailImg.Hide();
            _syncSuccessImg.Hide();
        }
        //========================================================================
        private void _StartAnimation(AnimationBase<float> animation, Action<float> setFunction)
        {
            _StopAnimation();
            // Play returns the player, which is kept so the next start or Dispose can stop it.
            _currentAnim = animation.Play(setFunction);
        }
        //========================================================================
        /// <summary>
        /// The cloud turns round once in animTime until the state changes.
        /// </summary>
        private void _StartSyncAnimation(float animTime)
        {
            // Hides the other images so only the spinning cloud shows.
            _Hide();
            _syncImg.Show();
            // animTime is in milliseconds; the rotation goes from 0 to 360 degrees in that time,
            // so InProgressSync turns once every 500 ms.
            var animation = new AnimationBase<float>(TimeSpan.FromMilliseconds(animTime), MathHelper.Lerp);
            animation.AddKeyFrame(KeyTime.FromPercent(0), 0).AddKeyFrame(KeyTime.FromPercent(100), 360);
            animation.Type = AnimationType.Looped;
            animation.RepeatCount = 0;
            _StartAnimation(animation, value => _syncImg.RotationInDegrees = value);
        }
        //========================================================================
        /// <summary>
        /// The end's image stays WAIT_ANIM_DELAY, then fades out in animTime.
        /// </summary>
        private void _StartEndAnimation(Image image, float animTime)
        {
            _Hide();
            image.Show();
            // The hold and the fade run as one animation: for Ok or Fail, 2000 ms at alpha 1, then
            // down to 0 by 3000 ms.
            var duration = WAIT_ANIM_DELAY + animTime;
            var animation = new AnimationBase<float>(TimeSpan.FromMilliseconds(duration), MathHelper.Lerp);
            // The key frame at 2000 ms keeps alpha at 1 until then; the lerp to 0 takes the last
            // 1000 ms.
            animation.AddKeyFrame(KeyTime.FromPercent(0), 1).AddKeyFrame(KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(WAIT_ANIM_DELAY)), 1)
                     .AddKeyFrame(KeyTime.FromPercent(100), 0);
            _StartAnimation(animation, value =>
            {
                image.Alpha = value;
                // At alpha 0 all images hide. The next end animation starts from key frame 1
                // again, so the alpha is set back before the image shows.
                if (value == 0)
                    _Hide();
            });
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnFbSyncStateChanged(FbSyncState newState)
        {
            // A repeated state is ignored, so it does not restart a running animation.
            if (newState == _lastState)
                return;
            _lastState = newState;
            switch (newState)
            {
                case FbSyncState.InProgressLogin:
                    _StartSyncAnimation(IN_PROGRESS_LOGIN_ANIM_MS);
                    break;
                case FbSyncState.InProgressCheck:
                    _StartSyncAnimation(IN_PROGRESS_CHECK_ANIM_MS);
                    break;
                case FbSyncState.InProgressSync:
                    _StartSyncAnimation(IN_PROGRESS_SYNC_ANIM_MS);
                    break;
                case FbSyncState.Ok:
                    _StartEndAnimation(_syncSuccessImg, FADE_ANIM_MS);
                    break;
                case FbSyncState.Fail:
                    _StartEndAnimation(_syncFailImg, FADE_ANIM_MS);
                    break;
                // Idle and any other state stop the animation and hide the cloud.
                default:
                    _StopAnimation();
                    _Hide();
                    break;
            }
        }
        //========================================================================

        private const float IN_PROGRESS_LOGIN_ANIM_MS = 2000f;
        /// <summary>
        /// Milliseconds per full turn: login turns every 2000 ms, check every 1000 ms and sync
        /// every 500 ms, so sync spins fastest.
        /// </summary>
        private const float IN_PROGRESS_CHECK_ANIM_MS = 1000f;
        private const float IN_PROGRESS_SYNC_ANIM_MS = 500f;
        /// <summary>
        /// How long the check or cross stays fully visible before fading.
        /// </summary>
        private const float WAIT_ANIM_DELAY = 2000f;
        private const float FADE_ANIM_MS = 1000f;

        private Image _syncImg;
        private Image _syncFailImg;
        private Image _syncSuccessImg;

        private AnimationPlayerBase _currentAnim;
        /// <summary>
        /// Starts at Idle so the first real state is treated as a change.
        /// </summary>
        private FbSyncState _lastState = FbSyncState.Idle;
    }
}
