using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Ixrivan.Engine;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Data;

namespace ParkingMania.Model
{
    /// <summary>
    /// Where a level's bunches live: the physics world of their bodies and the layers their
    /// sprites are drawn in. Disposing it disposes the bunches made in it.
    /// </summary>
    public class Space : IDisposable
    {
        private readonly List<Bunch> _bunches = new List<Bunch>();

        public Space(LevelLayers layers)
        {
            World = new World(Vector2.Zero);
            Layers = layers;
        }

        public World World { get; private set; }

        public LevelLayers Layers { get; private set; }

        /// <summary>
        /// A bunch of the object at the position.
        /// </summary>
        public Bunch CreateBunch(string objectPrefab, Vector2 position)
        {
            var bunch = new Bunch { ObjectPrefab = objectPrefab };
            bunch.AddPart(new Position(bunch, position));
            _bunches.Add(bunch);
            return bunch;
        }

        /// <summary>
        /// Gives the bunch a body at its position; a static body stays in place.
        /// </summary>
        public Body AddBody(Bunch bunch, BodyType type, float rotation)
        {
            var body = BodyFactory.CreateBody(World, bunch.Position);
            body.Rotation = rotation;
            body.BodyType = type;
            bunch.AddPart(new Physics(bunch, body));
            return body;
        }

        /// <summary>
        /// Gives the bunch a sprite of the image's frame at size, centred on the bunch.
        /// </summary>
        public BunchSprite AddSprite(Bunch bunch, AtlasImage image, Vector2 size, LevelLayer layer, float rotation)
        {
            var sprite = new BunchSprite(image == null ? (RenderNode2D)new ColorSprite(Color.White) : new FrameSprite(image), size);
            Layers.AddDynamic(sprite.Node, layer);
            sprite.Place(bunch.Position, rotation);
            bunch.AddPart(sprite);
            return sprite;
        }

        /// <summary>
        /// The frame of an image file of Content/Images, or the whole file.
        /// </summary>
        public static AtlasImage LoadImage(string fileName, Rectangle frame)
        {
            var texture = GE.TextureManager[Ixrivan.Engine.Managers.ImageManager.FOLDER + fileName];
            if (texture == null)
                return null;
            return frame.Width > 0 ? new AtlasImage(texture, frame) : new AtlasImage(texture);
        }

        public void Dispose()
        {
            foreach (var bunch in _bunches)
                bunch.Dispose();
            _bunches.Clear();
        }
    }

    /// <summary>
    /// A bunch's sprite, drawn centred on the bunch and turned with it.
    /// </summary>
    public class BunchSprite : IDisposable
    {
        private readonly Vector2 _size;

        public BunchSprite(RenderNode2D node, Vector2 size)
        {
            Node = node;
            _size = size;
        }

        public RenderNode2D Node { get; private set; }

        public Color Color
        {
            set
            {
                var frame = Node as FrameSprite;
                if (frame != null)
                    frame.Color = value;
                else
                    ((ColorSprite)Node).Color = value;
            }
        }

        /// <summary>
        /// Nodes turn round their top-left corner, so the corner goes where the turned centre
        /// puts it.
        /// </summary>
        public void Place(Vector2 centre, float rotation)
        {
            var corner = centre - Vector2.Transform(_size / 2, Matrix.CreateRotationZ(rotation));
            Node.LocalBounds = new BoundingBox2D(corner.X, corner.Y, corner.X + _size.X, corner.Y + _size.Y);
            Node.Rotation = rotation;
        }

        public void Dispose()
        {
            Node.Parent = null;
        }
    }
}
