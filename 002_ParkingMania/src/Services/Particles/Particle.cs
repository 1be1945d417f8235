/*
 * Wraps one FrameSprite as a particle for the particle systems. It passes through the sprite's
 * position, visibility, color, alpha and rotation. It handles scale itself, by rewriting the
 * sprite's bounds from the image size captured at construction.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ParkingMania.Services.Particles
{
    public class Particle
    {
        FrameSprite _sprite;
        Vector2 _size;
        /// <summary>
        /// The last applied scale on each axis; starts at 1.
        /// </summary>
        Vector2 _scale = Vector2.One;

        /// <summary>
        /// The sprite keeps its place and takes the image's size times the scale.
        /// </summary>
        void _Scale(Vector2 scale)
        {
            _scale = scale;
            var position = _sprite.Position;
            // A 40 by 20 image at (100, 50) with scale 1.5 gets bounds from (100, 50) to (160,
            // 80).
            _sprite.LocalBounds = new Ixrivan.Engine.Geometry.BoundingBox2D(position.X, position.Y, position.X + _size.X * scale.X, position.Y + _size.Y * scale.Y);
        }

        /// <summary>
        /// Free per-particle values for the systems. The clouds use BaseScale as both their size
        /// and their speed factor.
        /// </summary>
        public float BaseScale;
        public float EndAngle;

        public Particle(RenderNode2D parent, string imageName)
        {
            _sprite = new FrameSprite();
            _sprite.Parent = parent;
            _sprite.Image = Ixrivan.Engine.GE.ImageManager[imageName];
            // Taken once, before any scaling, so every later scale works from the image's own
            // size.
            _size = new Vector2(_sprite.Width, _sprite.Height);
        }

        public bool IsVisible
        {
            set { _sprite.IsVisible = value; }
        }

        public float Width
        {
            get { return _sprite.Width; }
        }

        public float Height
        {
            get { return _sprite.Height; }
        }

        public float Alpha
        {
            set
            {
                _sprite.Alpha = value;
            }
        }

        public float Rotation
        {
            set
            {
                _sprite.Rotation = value;
            }
        }

        public float Scale
        {
            get
            {
                // Returns only the X scale; once ScaleX and ScaleY differ, it does not describe Y.
                return _scale.X;
            }
            set
            {
                _Scale(new Vector2(value, value));
            }
        }

        public float ScaleX
        {
            set
            {
                // Each axis setter keeps the other axis's last value.
                _Scale(new Vector2(value, _scale.Y));
            }
        }

        public float ScaleY
        {
            set
            {
                _Scale(new Vector2(_scale.X, value));
            }
        }

        public Vector2 Position
        {
            get
            {
                return _sprite.Position;
            }
            set
            {
                _sprite.Position = value;
            }
        }

        public Color Color
        {
            set { _sprite.Color = value; }
        }

        public void SetPosition(float x, float y)
        {
            _sprite.Position = new Vector2(x, y);
        }

        public void SetPosition(float x, float y, HorizontalAlignment ha, VerticalAlignment va)
        {
            // The sprite applies the alignment; the clouds pass Right and Bottom here.
            _sprite.SetPosition(x, y, ha, va);
        }
    }
}
