using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine;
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
    /// Makes a level's polygons: the bounds the cars hit, the lines and places they pass.
    /// </summary>
    public class BoundsClass
    {
        private BoundsClass()
        {
        }

        public static Body Create(Space space, PolygonEntity polygon, bool isSensor)
        {
            var body = BodyFactory.CreateBody(space.World);
            var fixture = FixtureFactory.AttachPolygon(new FarseerPhysics.Common.Vertices(polygon.Vertices), 1, body);
            fixture.IsSensor = isSensor;
            return body;
        }

        /// <summary>
        /// A polygon is drawn as the box round it.
        /// </summary>
        public static void CreateSprite(Space space, PolygonEntity polygon, Color color)
        {
            var min = polygon.Vertices.Aggregate(Vector2.Min);
            var max = polygon.Vertices.Aggregate(Vector2.Max);
            var bunch = space.CreateBunch(polygon.Type, (min + max) / 2);
            space.AddSprite(bunch, null, max - min, LevelLayer.Background, 0).Color = color;
        }
    }
}
