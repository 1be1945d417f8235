using Ixrivan.Engine.Components;
using FarseerPhysics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Class
{
	/// <summary>
	/// Makes a level's traffic lights: a bunch of the light's object with its light, starting red
	/// when the entity's animation type is not 0.
	/// </summary>
	internal class TrafficLightClass
	{
		private TrafficLightClass()
		{
		}

		public static ParkingMania.Parts.TrafficLight Create(Space space, LevelEntity entity)
		{
			var data = GCSContentLoader.ObjectsData[entity.ObjectName];
			var bunch = space.CreateBunch(data.Name, entity.ModelData.WorldLocation);
			var size = new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight) * (entity.Scale > 0 ? entity.Scale : 1);
			var sprite = space.AddSprite(bunch, DecorClass.ObjectImage(data), size, entity.Layer, MathHelper.ToRadians(entity.Angle));
			var light = new ParkingMania.Parts.TrafficLight(bunch, sprite, entity.AnimationType != 0);
			bunch.AddPart(light);
			return light;
		}
	}
}
