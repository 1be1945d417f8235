using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// The UI system's touch bookkeeping, its camera and its window factory.
    /// </summary>
    public partial class UiSystem
    {
        /// <summary>
        /// The GUI scene's order among the scenes; it is drawn above the others.
        /// </summary>
        public const int GUI_SCENE_ORDER = 1000;

        /// <summary>
        /// Set as true by Initialize; the first Update then revives CurrentRoot.
        /// </summary>
        private bool _isFirstUpdateCall;

        /// <summary>
        /// The last touch of each id that is not released yet; a touch's moves and release take
        /// over its handler and capture.
        /// </summary>
        private readonly Dictionary<int, Touch> globalKnownTouches = new Dictionary<int, Touch>();

        /// <summary>
        /// While set, every touch not taken by a window goes to this window.
        /// </summary>
        private Window _allGesturesCapture;

        public UiSystem(Game game)
            : base(game)
        {
            NavigationSystem = new UiNavigationSystem(this);
        }

        /// <summary>
        /// The current root's modal windows, the topmost last.
        /// </summary>
        private List<Window> _modals
        {
            get { return CurrentRoot != null ? CurrentRoot.ModalWindows : new List<Window>(); }
        }

        private void _RemoveAllGestureCaptures()
        {
            _allGesturesCapture = null;
        }

        /// <summary>
        /// A press is handled by the window touches go to at that moment: the window capturing
        /// all gestures, the topmost modal or the current root. Later events of the touch take
        /// the handler and capture of its earlier event; without one (a move with no press) there
        /// is no handler and the event is dropped.
        /// </summary>
        private Window _BuildTouchHandler(Touch touch)
        {
            if (touch.State == TouchState.Pressed) {
                if (_allGesturesCapture != null) {
                    return _allGesturesCapture;
                }
                return _modals.Count > 0 ? _modals[_modals.Count - 1] : CurrentRoot;
            }
            Touch known;
            if (!globalKnownTouches.TryGetValue(touch.ID, out known)) {
                return null;
            }
            touch.CaptureSource = known.CaptureSource;
            return known.TouchHandler;
        }

        /// <summary>
        /// Traces the touches of one id.
        /// </summary>
        private void Track(Touch touch, int trackedId)
        {
            if (touch.ID == trackedId) {
                DebugService.TraceInfo("Touch " + touch.ID + " " + touch.State + " at " + touch.Position);
            }
        }

        /// <summary>
        /// Creates a window of the Window class with that name (or full name) from the loaded
        /// assemblies, through its parameterless constructor; null when there is none.
        /// </summary>
        public Window CreateWindow(string className)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                Type[] types;
                try {
                    types = assembly.GetTypes();
                } catch (ReflectionTypeLoadException e) {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                var type = types.FirstOrDefault(t => (t.Name == className || t.FullName == className) && typeof(Window).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                if (type != null) {
                    return (Window)Activator.CreateInstance(type);
                }
            }
            return null;
        }

        /// <summary>
        /// The camera shows the menu space, PlatformPreferences.MenuWidth by MenuHeight, at
        /// MenuScale, centred on the screen; a screen of another shape shows beyond its edges.
        /// </summary>
        private void _UpdateCamera()
        {
            var presentation = GraphicsDevice.PresentationParameters;
            var scale = PlatformPreferences.MenuScale > 0 ? PlatformPreferences.MenuScale : 1f;
            var visible = new Vector2(presentation.BackBufferWidth, presentation.BackBufferHeight) / scale;
            var min = (new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight) - visible) / 2;
            var camera = RenderScene.Camera.LocalBounds;
            if (camera.MinX != min.X || camera.MinY != min.Y || camera.Width != visible.X || camera.Height != visible.Y) {
                RenderScene.Camera.LocalBounds = new BoundingBox2D(min.X, min.Y, min.X + visible.X, min.Y + visible.Y);
            }
        }

        /// <summary>
        /// The point of the menu space shown at a pixel of the screen.
        /// </summary>
        public Vector2 ScreenToGui(Vector2 screenPoint)
        {
            var camera = RenderScene.Camera.WorldBounds;
            var presentation = GraphicsDevice.PresentationParameters;
            return new Vector2(camera.MinX + screenPoint.X * camera.Width / presentation.BackBufferWidth, camera.MinY + screenPoint.Y * camera.Height / presentation.BackBufferHeight);
        }
    }
}
