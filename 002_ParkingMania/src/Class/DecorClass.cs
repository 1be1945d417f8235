/*
 * Places a level's standing objects: each gets a bunch at its world location, a static body turned
 * by the entity's angle, one rectangle fixture and a sprite of the same size and rotation.
 * ObjectImage cuts an object's frame from its image and is shared with the bonus and traffic light
 * builders.
 */
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Class
{
    /// <summary>
    /// Makes the things standing in a level: a bunch of its object with a static body.
    /// </summary>
    public class DecorClass
    {
        private DecorClass()
        {
        }

        public static Body Create(Space space, LevelEntity entity)
        {
            var data = GCSContentLoader.ObjectsData[entity.ObjectName];
            var bunch = space.CreateBunch(data.Name, entity.ModelData.WorldLocation);
            // Entity angles are in degrees; the body and the sprite take radians.
            float rotation = MathHelper.ToRadians(entity.Angle);
            // E.g. a 64×32 frame at Scale 1.5 gives 96×48; a Scale of 0 or below keeps 64×32.
            var size = new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight) * (entity.Scale > 0 ? entity.Scale : 1);
            var body = space.AddBody(bunch, BodyType.Static, rotation);
            FixtureFactory.AttachRectangle(size.X, size.Y, 1, Vector2.Zero, body);
            space.AddSprite(bunch, ObjectImage(data), size, entity.Layer, rotation);
            return body;
        }

        /// <summary>
        /// The object's frame of its image.
        /// </summary>
        public static Ixrivan.Engine.Gui.AtlasImage ObjectImage(ObjectData data)
        {
            return Space.LoadImage(data.Image, new Rectangle(data.ImageRectangleX, data.ImageRectangleY, data.ImageRectangleWidth, data.ImageRectangleHeight));
        }
    }
}
