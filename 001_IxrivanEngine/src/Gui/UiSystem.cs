using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ixrivan.Engine.Gui.Animation;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Element.Debug;
using Ixrivan.Engine.Gui.Widget;
using Ixrivan.Engine.Gui.Widget.Toast;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D.Scenes;
using Ixrivan.Engine.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// This class encapsulates all UI-specific stuff, managing all widgets interactions, etc.
    /// Not thread-safe.
    /// </summary>
    public partial class UiSystem : DrawableGameComponent, IWindowFactory
    {
        #region Properties

        /// <summary> Gets the total game time accumulated by the UI system. </summary>
        public TimeSpan TotalGameTime { get; private set; }

        /// <summary>
        /// Gets the render scene that should be used by view.
        /// </summary>
        public BasicRenderScene2D RenderScene { get; private set; }

        /// <summary>
        /// Gets the render root node.
        /// </summary>
        internal RenderNode2D RenderRootNode { get; private set; }

        /// <summary>
        /// Decides whether touches reach windows; while a hardware keyboard is connected,
        /// InjectTouch does not dispatch them.
        /// </summary>
        internal UiNavigationSystem NavigationSystem { get; private set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Builds the GUI render scene with its own camera at z = -1 and registers it.
        /// GE.RenderService must already be set when this runs.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Makes the first Update revive CurrentRoot, which must be assigned before that
            // Update.
            _isFirstUpdateCall = true;

            RenderScene = new BasicRenderScene2D();
            RenderScene.UseCustomCamera();
            RenderScene.Name = "GuiScene";
            RenderScene.Camera.Location = new Vector3F(0, 0, -1.0f);
            RenderRootNode = new RenderNode2D();
            GE.RenderService.AddScene(RenderScene);
        }

        /// <summary>
        /// Unregisters the scene after base disposal; GE.RenderService must still be set at that
        /// point.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            GE.RenderService.RemoveScene(RenderScene);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Ensures a root is attached to its owner, detaching current one if necessary.
        /// </summary>
        public RootWindow CurrentRoot
        {
            get { return _currentRoot; }
            // Throws if value is null. Assigning a root whose RootParent is already current does
            // nothing. Otherwise the value is updated, the old tree is detached, the new tree is
            // revived, and modals and gesture captures are cleared.
            set
            {
                Window rootWindow = value.RootParent;
                Window currentRootWindow = CurrentRoot != null ? CurrentRoot.RootParent : null;
                if (rootWindow == currentRootWindow) {
                    DebugService.TraceInfo("Remains ui " + value + " as current.");
                    return;
                }

                DebugService.TraceInfo("Changed current ui to " + value);

                // The new root is updated once before its tree is revived.
                value.Update(TotalGameTime);
                if (currentRootWindow != null) {
                    currentRootWindow.Detach();
                }
                _currentRoot = value;

                rootWindow.Revive(TotalGameTime);

                _modals.Clear();

                _RemoveAllGestureCaptures();
            }
        }

        /// <summary>
        /// Sets the current root item by name.
        /// </summary>
        public string CurrentRootName
        {
            set {
            }
        }

        /// <summary>
        /// Sets gesture capture to be always on the given window.
        /// </summary>
        /// <param name="wnd"></param>
        public void SetAllGestureCapture(Window wnd)
        {
            _allGesturesCapture = wnd;
        }

        /// <summary>
        /// Removes gesture capture from a window, if given window has capture and sets system as one of normal operation.
        /// </summary>
        public void RemoveAllGestureCapture()
        {
            _RemoveAllGestureCaptures();
        }

        /// <summary>
        /// Injects a touch event into gui system.
        /// </summary>
        public void InjectTouch(int id, TouchState state, Vector2 location)
        {
            // Touch objects are pooled. A touch goes back to the pool only once it is released, so
            // a caller must not keep a reference after sending a Released state.
            Touch touch = TouchPool.Acquire();

            touch.Id = id;
            touch.State = state;
            touch.Startpoint = location;
            touch.Location = location;

            // Fixed id used to follow one touch in the UI test menu.
            const int DebugTouchId = 594955312; // Any of found touch ids. Will track them easily in ui test menu.
            Track(touch, DebugTouchId);

            if (!NavigationSystem.IsHardwareKeyboardConnected) {
                SendTouchEvent(touch);
            }
        }

        /// <summary>
        /// Routing priority: the touch's own capture handler, then the window capturing all
        /// gestures, then the topmost modal, then the current root.
        /// </summary>
        private void SendTouchEvent(Touch touch)
        {
            if (touch.TouchHandler == null) {
                touch.TouchHandler = _BuildTouchHandler(touch);
            }

            if (touch.TouchHandler != null) {
                Window parentToCheckTouches = null;
                if (touch.CaptureHandler != null) {
                    parentToCheckTouches = touch.CaptureHandler;
                } else if (_allGesturesCapture != null) {
                    parentToCheckTouches = _allGesturesCapture;
                } else if (_modals.Count > 0) {
                    parentToCheckTouches = _modals[_modals.Count - 1];
                } else {
                    parentToCheckTouches = CurrentRoot;
                }
                parentToCheckTouches.SendTouchEvent(touch);
            }

            // Released touches return to the pool. Any other state is recorded by id, so a later
            // touch with the same id overwrites the entry.
            if (touch.State == TouchState.Released) {
                TouchPool.Release(touch);
            } else {
                globalKnownTouches[touch.Id] = touch;
            }
        }

        /// <summary>
        /// Injects a gesture event into gui system.
        /// </summary>
        public void InjectGesture(GestureType gestureType, Vector2 pos, Vector2 pos2, Vector2 delta, Vector2 delta2)
        {
        }

        private void SendGestureEvent(Gesture gesture)
        {
        }

        public void HideModal(Window window)
        {
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// ReleaseAll all currently known touches if any are present.
        /// </summary>
        private void _ReleaseAllTouches()
        {
            // The non-released touches are snapshotted before clearing, because SendTouchEvent
            // writes back into globalKnownTouches.
            Touch[] copyGlobalKnownTouches = globalKnownTouches.Select(item => item.Value).Where(item => item.State != TouchState.Released).ToArray();
            globalKnownTouches.Clear();

            foreach (Touch touch in copyGlobalKnownTouches) {
                touch.State = TouchState.Released;
                SendTouchEvent(touch);
            }
        }

        #endregion Private Methods

        #region Overrides

        /// <summary>
        /// TotalGameTime only grows from the elapsed time of each Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            TotalGameTime += gameTime.ElapsedGameTime;

            if (_isFirstUpdateCall) {
                CurrentRoot.Update(TotalGameTime);
                CurrentRoot.Revive(TotalGameTime);
                _isFirstUpdateCall = false;
            }

            // The depth tree is rebuilt before the root updates: modals are added in list order,
            // then the current root last.
            this.BuildWindowDepths();
            this.CurrentRoot.Update(this.TotalGameTime);

            // Per-frame transform and culling state is reset to its initial values, and each stack
            // is seeded with one entry.
            this._layoutUpdateUsedThisFrame = false;
            this._currentTransform = this._initialTransform;
            this._currentLocalCulling = this._initialLocalCulling;

            var transformStack = new LightStack<GeometryTransform>();
            transformStack.Push(this._currentTransform);
            var localCullingStack = new LightStack<Rectangle>();
            localCullingStack.Push(this._currentLocalCulling);

            var metrics = new TimingMetrics();
            bool actuallyUpdated = CurrentRoot.WasVisibleLastFrame;
            this._updateState = new UpdateState(Vector2.Zero, Vector2.One, 0, gameTime, true, 254, true, Color.White, this._currentTransform, 0, null,
                transformStack, localCullingStack, this.RenderRootNode, metrics, 0, actuallyUpdated, false);
            this.CurrentRoot.Update(ref this._updateState);
            // Animations advance after the UI tree update, so their effects show from the next UI
            // update.
            AnimationManager.Instance.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // WasVisibleLastFrame is read again at draw time; its value may have changed during
            // Update.
            bool actuallyUpdated = CurrentRoot.WasVisibleLastFrame;
            this._drawingState = new DrawingState(this.RenderRootNode, actuallyUpdated, gameTime);
            CurrentRoot.DrawForRenderer(ref this._drawingState);
        }

        private void BuildWindowDepths()
        {
            // The render tree is cleared every frame before modals are attached.
            this.RenderRootNode.Remove(true);
            for (var i = 0; i < this._modals.Count; ++i) {
                RootWindow parent = this._modals[i].RootParent;

                // Modal roots are expected at depth 0; DepthOffset is forced to 0 below.
                Debug.Assert(parent.Depth == 0, "We should not change the depth here. " +
                    "We know that the root has depth zero and we think RootWindow will never use depth != 0." +
                    "Somewhere we multiply child depth to root depth. We should never got here because of Debug.Asserts.");

                parent.DepthOffset = 0;
                this.RenderRootNode.AddChild(parent.RenderRootNode);
                parent.Update(this.TotalGameTime);
            }
            this.RenderRootNode.AddChild(this.CurrentRoot.RenderRootNode);
        }

        #endregion Overrides

        #region Fields

        private RootWindow _currentRoot;

        /// <summary>
        /// Used to circumvent the fact that OnTouch and OnGesture cannot implicitly signal to the calling logic that a modal was created and thereby gesture may have to be resent,
        /// in situation where _isTouchOrGestureInitial == true.
        /// </summary>
        public bool _hasModalBeenFired;

        #endregion Fields
    }
}
