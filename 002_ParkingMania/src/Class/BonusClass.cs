using Ixrivan.Engine;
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
    /// Makes the bonuses of a level: a bunch of its object, worth its cost, with a sensor that
    /// tells when the car takes it.
    /// </summary>
    public class BonusClass
    {
        private BonusClass()
        {
        }

        public static Bunch Create(Space space, LevelEntity entity)
        {
            var data = GCSContentLoader.ObjectsData[entity.ObjectName];
            var bunch = space.CreateBunch(data.Name, entity.ModelData.WorldLocation);
            bunch.InitParams.SetParam(bunch, EntityParams.Cost, entity.Cost);
            bunch.InitParams.SetParam(bunch, EntityParams.IsCollected, false);
            var size = new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight) * (entity.Scale > 0 ? entity.Scale : 1);
            var body = space.AddBody(bunch, BodyType.Static, 0);
            FixtureFactory.AttachCircle(Math.Max(size.X, size.Y) / 2, 1, body).IsSensor = true;
            space.AddSprite(bunch, DecorClass.ObjectImage(data), size, entity.Layer, 0);
            return bunch;
        }
    }
}
