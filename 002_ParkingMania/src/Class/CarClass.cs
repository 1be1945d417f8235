/*
 * Copies a level entity's car data into a car bunch's init params under string keys, and picks the
 * sprite bunch the car is drawn with. In campaign mode, on a level whose pack has the
 * advertisement intent, the car also gets an advertisement part built on that same sprite bunch.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Logic.GameObjects;
using Ixrivan.Engine.Animations.Tweening;
using Ixrivan.Engine.Animations;
using Ixrivan.Engine.Animations.Sprite;
using Ixrivan.Engine.Services.GfxDevice;
using Ixrivan.Engine.Logic.PhysicsEngine.FarseerPhysics;
using Ixrivan.Engine.Logic.Items;
using FarseerPhysics.Factories;
using ParkingMania.Assets.Scripts.Item;
using ParkingMania.Services.Data;
using ParkingMania.Menu.MenuWindows;

namespace ParkingMania.Class
{
	public static class CarClass
	{
		public static void ApplyEntityData(Bunch carBunch, LevelEntity entityData)
		{
			IInitParams initParams = carBunch.InitParams;
			
			initParams.SetParam(carBunch, "isPark", entityData.IsPark);
			initParams.SetParam(carBunch, "worldLocation", entityData.ModelData.WorldLocation);
			initParams.SetParam(carBunch, "initFacingAngle", entityData.ModelData.StartAngle);
			initParams.SetParam(carBunch, "velocity", entityData.ModelData.Velocity);
			initParams.SetParam(carBunch, "strFacingAngle", entityData.ModelData.Angle);
			
			
			// The loop does not stop at a match, so when several sprite bunches have state
			// "static_n" the last one is taken; with none, the asset's first sprite bunch is used,
			// which needs the asset to have at least one.
			Bunch item = null;
			foreach(Bunch sprite in AssetScripts.GetItemByName(entityData.ModelData.Asset).SpriteBunches)
				if(sprite.InitParams.GetParam<string>(sprite, "state") == "static_n")
					item = sprite;
			
			if(item == null)
				item = AssetScripts.GetItemByName(entityData.ModelData.Asset).SpriteBunches[0];
			
			initParams.SetParam(carBunch, "spriteBunch", item);
			initParams.SetParam(carBunch, "carId", entityData.ModelData.ModelId);
			
			LevelPack pack = Singletons.LevelPackDB.GetLevelPackByLevelNumber(LocationParams.CurrentLevel);
			if(LocationParams.GameMode == LocationParams.CGameMode.CGM_CAMPAIGN &&
				pack.Intent == LevelIntent.Advertisement)
				_AdwertizeIfNeeded(carBunch);
		}
		
		/// <summary>
		/// Reads back the "spriteBunch" param, so it must run after ApplyEntityData has stored it.
		/// </summary>
		private static void _AdwertizeIfNeeded(Bunch carBunch)
		{
			Bunch sprite = carBunch.InitParams.GetParam<Bunch>(carBunch, "spriteBunch");
			
			BunchAdvertisementPart advert = new BunchAdvertisementPart();
			advert.AddAdvertisementDrawableEntity(sprite);
			
			carBunch.AddPart(advert);
		}
	}
}
