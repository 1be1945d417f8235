using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D.Scenes;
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
        /// Builds the GUI render scene with its own camera, drawn above the other scenes, and
        /// registers it. GE.RenderService must already be set when this runs.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Makes the first Update revive CurrentRoot, which must be assigned before that
            // Update.
            _isFirstUpdateCall = true;

            RenderScene = new BasicRenderScene2D("GuiScene", GraphicsDevice);
            RenderScene.Order = GUI_SCENE_ORDER;
            _UpdateCamera();
            RenderRootNode = new RenderNode2D(new BoundingBox2D(0, 0, PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight));
            RenderScene.RTree.Insert(RenderRootNode);
            GE.RenderService.AddScene(RenderScene);
            NavigationSystem.Initialize();
        }

        /// <summary>
        /// Unregisters the scene after base disposal; GE.RenderService must still be set at that
        /// point.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            GE.RenderService.RemoveScene(RenderScene);
            NavigationSystem.Dispose();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Ensures a root is attached to its owner, detaching current one if necessary.
        /// </summary>
        public RootWindow CurrentRoot
        {
            get { return _currentRoot; }
            // Throws if value is null. Assigning a root whose Root is already current does
            // nothing. Otherwise the value is updated, the old tree is detached, the new tree is
            // revived, and modals and gesture captures are cleared.
            set
            {
                Window rootWindow = value.Root;
                Window currentRootWindow = CurrentRoot != null ? CurrentRoot.Root : null;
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
            // Touch objects are pooled. A touch goes back to the pool once it is released, or at
            // once when it is not sent, so a caller must not keep a reference after sending a
            // Released state.
            Touch touch = TouchPool.Acquire();

            touch.Init(id, state, location);

            // Fixed id used to follow one touch in the UI test menu.
            const int DebugTouchId = 594955312; // Any of found touch ids. Will track them easily in ui test menu.
            Track(touch, DebugTouchId);

            if (!NavigationSystem.IsHardwareKeyboardConnected) {
                SendTouchEvent(touch);
            } else {
                TouchPool.Release(touch);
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
                if (touch.CaptureSource != null) {
                    parentToCheckTouches = touch.CaptureSource;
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
                globalKnownTouches[touch.ID] = touch;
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

        /// <summary>
        /// Takes a modal window of the current root off the screen.
        /// </summary>
        public void HideModal(Window window)
        {
            CurrentRoot.RemoveModalWindow(window);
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
            _UpdateCamera();

            if (_isFirstUpdateCall) {
                CurrentRoot.Update(TotalGameTime);
                CurrentRoot.Revive(TotalGameTime);
                _isFirstUpdateCall = false;
            }

            // The render tree is rebuilt before the root updates; the root's update assigns the
            // depths of its windows, its modal windows on top.
            this.AttachCurrentRootRenderNode();
            this.CurrentRoot.Update(this.TotalGameTime);
            NavigationSystem.Update(gameTime);

            // Animations advance after the UI tree update, so their effects show from the next UI
            // update.
            AnimationManager.Instance.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// The GUI scene is drawn by GE.RenderService with the other scenes.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        private void AttachCurrentRootRenderNode()
        {
            // The render tree holds the current root's tree alone; the root keeps its modal
            // windows as its topmost children.
            foreach (var node in this.RenderRootNode.Children.ToArray()) {
                if (node != this.CurrentRoot.RenderNode) {
                    node.Parent = null;
                }
            }
            if (this.CurrentRoot.RenderNode.Parent != this.RenderRootNode) {
                this.CurrentRoot.RenderNode.Parent = this.RenderRootNode;
            }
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
