using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Services.Render2D.Nodes;
using ParkingMania.Model;
using ParkingMania.Parts;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;

namespace ParkingMania.States
{
    /// <summary>
    /// The level on the screen: a render scene under the GUI, the level's layers in it, and a
    /// camera that its slave controller keeps on the car. Instance is the view of the level being
    /// played.
    /// </summary>
    public class GameView : IDisposable
    {
        /// <summary>
        /// The height of the world the camera shows; its width follows the screen's shape.
        /// </summary>
        public const float VIEW_HEIGHT = 720;

        public GameView(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
            Scene = new BasicRenderScene2D("LevelScene", graphicsDevice);
            Scene.Order = UiSystem.GUI_SCENE_ORDER - 1;
            Layers = new LevelLayers(Scene);
            Camera = new GameCamera(this);
            SlaveController = new SlaveController(Camera);
            GE.RenderService.AddScene(Scene);
            Instance = this;
        }

        public static GameView Instance { get; private set; }

        /// <summary>
        /// The size of the world the camera shows on this screen.
        /// </summary>
        public static Vector2 ViewSize
        {
            get
            {
                var presentation = GE.Game.GraphicsDevice.PresentationParameters;
                return new Vector2(VIEW_HEIGHT * presentation.BackBufferWidth / presentation.BackBufferHeight, VIEW_HEIGHT);
            }
        }

        public BasicRenderScene2D Scene { get; private set; }

        public LevelLayers Layers { get; private set; }

        public GameCamera Camera { get; private set; }

        public SlaveController SlaveController { get; private set; }

        /// <summary>
        /// The camera may not show beyond these.
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// The camera follows the target.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 target)
        {
            SlaveController.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds, target);
        }

        /// <summary>
        /// A car bought while the level is played is delivered to it: the car the player drives
        /// there takes the bought car's picture and colour.
        /// </summary>
        public void DeliverCar(Car car)
        {
            var level = LevelService.Instance;
            if (car == null || level == null || level.LevelModel.CurrentCar == null)
                return;
            var data = car.Data;
            var sprite = level.LevelModel.CurrentCar.Bunch.Component<BunchSprite>();
            var frame = sprite.Node as FrameSprite;
            var image = Space.LoadImage(data.Image, new Rectangle(data.ImageRectangleX, data.ImageRectangleY, data.ImageRectangleWidth, data.ImageRectangleHeight));
            if (frame != null && image != null)
                frame.Image = image;
            sprite.Color = LevelModel.CarTint(data.CarColor);
        }

        public void Dispose()
        {
            Layers.Dispose();
            GE.RenderService.RemoveScene(Scene);
            Scene.Dispose();
            if (Instance == this)
                Instance = null;
        }

        private readonly GraphicsDevice _graphicsDevice;

        /// <summary>
        /// Shows the world round Position, inside the view's bounds where they are wider than
        /// the view.
        /// </summary>
        public class GameCamera
        {
            private readonly GameView _view;
            private Vector2 _position;

            public GameCamera(GameView view)
            {
                _view = view;
            }

            /// <summary>
            /// How many times the view's size the camera shows.
            /// </summary>
            public float Zoom { get; set; } = 1;

            public Vector2 Position
            {
                get { return _position; }
                set
                {
                    var size = ViewSize * Zoom;
                    var bounds = _view.Bounds;
                    _position = value;
                    if (bounds.Width > size.X)
                        _position.X = MathHelper.Clamp(_position.X, bounds.Left + size.X / 2, bounds.Right - size.X / 2);
                    if (bounds.Height > size.Y)
                        _position.Y = MathHelper.Clamp(_position.Y, bounds.Top + size.Y / 2, bounds.Bottom - size.Y / 2);
                    var min = _position - size / 2;
                    _view.Scene.Camera.LocalBounds = new BoundingBox2D(min.X, min.Y, min.X + size.X, min.Y + size.Y);
                }
            }
        }
    }

    /// <summary>
    /// Moves a camera after a target: never farther from it than MaxDistance, and closing in by
    /// the share of the gap that SpeedDown milliseconds would take, down to SmoothMaxDistance
    /// (to the target itself when it is negative).
    /// </summary>
    public class SlaveController
    {
        private readonly GameView.GameCamera _camera;

        public SlaveController(GameView.GameCamera camera)
        {
            _camera = camera;
            MaxDistance = float.MaxValue;
            SmoothMaxDistance = -1;
            SpeedDown = 300;
        }

        public float MaxDistance { get; set; }

        public float SmoothMaxDistance { get; set; }

        public float SpeedDown { get; set; }

        public void Update(float elapsedMilliseconds, Vector2 target)
        {
            var gap = target - _camera.Position;
            float distance = gap.Length();
            if (distance == 0)
                return;
            float rest = Math.Max(SmoothMaxDistance, 0);
            if (distance > rest)
                distance -= (distance - rest) * Math.Min(1, elapsedMilliseconds / Math.Max(SpeedDown, 1));
            distance = Math.Min(distance, MaxDistance);
            _camera.Position = target - gap * (distance / gap.Length());
        }
    }
}
