using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ParkingMania.Services.Particles
{
    /// <summary>
    /// One sprite added to a parent node. Every setter writes straight through to the sprite.
    /// </summary>
    public class Particle
    {
        FrameSprite _sprite;

        /// <summary>
        /// A per-particle scale that effects read back. Clouds use it for their speed.
        /// </summary>
        public float BaseScale;
        public float EndAngle;

        public Particle(RenderNode2D parent, string imageName)
        {
            _sprite = new FrameSprite();
            parent.AddChild(_sprite);
            _sprite.ImageName = imageName;
        }

        public bool IsVisible
        {
            set { _sprite.Visible = value; }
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
                _sprite.LocalRotation = value;
            }
        }

        public float Scale
        {
            // Reads only the X scale, so after ScaleX and ScaleY differ it reports X.
            get
            {
                return _sprite.LocalScale.X;
            }
            set
            {
                _sprite.LocalScale = new Vector2(value, value);
            }
        }

        public float ScaleX
        {
            set
            {
                _sprite.LocalScale = new Vector2(value, _sprite.LocalScale.Y);
            }
        }

        public float ScaleY
        {
            set
            {
                _sprite.LocalScale = new Vector2(_sprite.LocalScale.X, value);
            }
        }

        public Vector2 Position
        {
            get
            {
                return _sprite.LocalTranslation;
            }
            set
            {
                _sprite.LocalTranslation = value;
            }
        }

        public Color Color
        {
            set { _sprite.Color = value; }
        }

        /// <summary>
        /// Keeps the sprite's current origin.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            _sprite.LocalTranslation = new Vector2(x, y);
        }

        /// <summary>
        /// Changes the sprite's origin first, so the same x and y place the sprite differently
        /// depending on the alignment.
        /// </summary>
        public void SetPosition(float x, float y, HorizontalAlignment ha, VerticalAlignment va)
        {
            _sprite.SetSpriteOrigin(ha, va);
            _sprite.LocalTranslation = new Vector2(x, y);
        }
    }
}
