using System;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Services.GfxDevice;
using ParkingMania.Model;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Utilities;
using ParkingMania.Assets.Scripts.Level;
using System.Linq;
using ParkingMania.Core.Economy;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;

namespace ParkingMania.States.Game
{
	/// <summary>
	/// Coin award and fine figures for a finished level.
	/// </summary>
	public class LevelCompleteInfo
	{
		int _awardObjectives;
		int AWARD_PER_COIN = 5;
		int _awardLOTD;
		
		int _awardTotal;
		
		LevelModel _levelModel;
		FinesManager _finesManager;
		
		bool _isAwardGiven = false;

		public LevelCompleteInfo(LevelModel levelModel, FinesManager finesManager, int starsCount, bool isMedal)
		{
			_levelModel = levelModel;
			_finesManager = finesManager;
			StarsCount = starsCount;
			IsMedal = isMedal;
			
			// Once the daily objectives are all finished only base objectives count; otherwise
			// daily ones are added.
			if(PlayerProfile.Instance.ObjectivesFinished >= Singletons.ObjectivesDB.DailyObjectives.Count)
				_awardObjectives = Singletons.ObjectivesDB.BaseObjectives.Sum(objective => objective.award);
			else
				_awardObjectives = 
					Singletons.ObjectivesDB.BaseObjectives.Sum(objective => objective.award) +
					Singletons.ObjectivesDB.DailyObjectives.Sum(objective => objective.award);

			// Integer 20 percent: awards of 123 give 24.
			_awardObjectives = _awardObjectives * 20 / 100;
			
			// Level-of-the-day coins count at 20 percent, e.g. 50 gives 10.
			if(levelModel.LevelData.LevelOfTheDayCoins > 0)
				_awardLOTD = levelModel.LevelData.LevelOfTheDayCoins * 20/100;

			int objectivesAndCoins = AwardObjectivesAndCoins;
			// Victory music plays only on a win with nothing awarded and music enabled.
			if(GameState.Result == LevelResult.Success && objectivesAndCoins == 0 && _awardLOTD == 0 && PlayerProfile.Instance.Settings.IsMusicEnabled)
				IoC.Resolve<Ixrivan.Engine.Audio.ISound>().ForcePlayMusic("music_victory.ogg");
		}

		/// <summary>
		/// 20% of all earned objectives
		/// </summary>
		public int AwardObjectives
		{
			get
			{
				return _awardObjectives;
			}
		}

		/// <summary>
		/// count of all coins collected on the map
		/// </summary>
		public int CoinsCollected
		{
			get
			{
				var coinsBunches = _levelModel.Coins.Values.Where(b => b.ObjectPrefab == ObjectPrefab.Coin);
				var coinsCollectedBunches = coinsBunches.Where(b => b.InitParams.GetParam<bool>(b, "is-collected"));
				// Each coin adds its Cost parameter, cut to an int.
				return coinsCollectedBunches.Sum(bunch => (int)bunch.InitParams.GetParam<float>(bunch, EntityParams.Cost));
			}
		}
		
		/// <summary>
		/// count of all coins on the map
		/// </summary>
		public int CoinsTotal
		{
			get {
				var coinsBunches = _levelModel.Coins.Values.Where(b => b.ObjectPrefab == ObjectPrefab.Coin);
				return coinsBunches.Sum(bunch => (int)bunch.InitParams.GetParam<float>(bunch, EntityParams.Cost));
			}
		}

		public int AwardCoins
		{
			// 5 percent of collected coin value, rounded down: 130 gives 6.
			get {return (int) (CoinsCollected * (AWARD_PER_COIN/100f));}
		}
		
		int AwardObjectivesAndCoins
		{
			get {return AwardObjectives + AwardCoins;}
		}
		public int AwardLOTD
		{
			get
			{
				if(_levelModel.LevelData.LevelOfTheDayCoins == 0)
					return 0;
				
				// The level script sets the level-of-the-day award from stars and result; any
				// result but success counts as failure.
				AwardObjectivesLTODCoins objectivesLotdCoins = new AwardObjectivesLTODCoins(StarsCount, _awardLOTD);
				// Loads the script named after this class, on every read.
				ILevelScriptAsset asset = IoC.Resolve<IContentManager>().Load<ILevelScriptAsset>("scripts/" + GetType().Name);
				LevelResult levelResult =
					(GameState.Result == LevelResult.Success) ? LevelResult.Success : LevelResult.Failure;
				asset.Call("Evaluate", levelResult, objectivesLotdCoins);
				
				return objectivesLotdCoins.AwardLevelOfTheDayCoins;
			}
		}
		
		public int FineRedLight
		{
			// Each red light costs 50.
			get { return FinesRedLight*50; }
		}
		public int FineCarDamage
		{
			get { return FinesCarDamage*100; }
		}
		public int FineTrafficDamage
		{
			get { return FinesTrafficDamage*200; }
		}

		static int FinesRedLight { get { return GameState.CurrentFines[(int)FineCause.RanRedLight]; } }
		static int FinesCarDamage { get { return GameState.CurrentFines[(int)FineCause.CollidedWithStationaryCar]; } }
		static int FinesTrafficDamage { get { return GameState.CurrentFines[(int)FineCause.CollidedWithTraffic]; } }

		public int FineTotal
		{
			// Raw counts, not the weighted fines above: 3 fines give 3*20/100 = 0.
			get { return (FinesRedLight + FinesCarDamage + FinesTrafficDamage)*20/100; }
		}

		public int StarsCount { get; private set; }

		public bool IsMedal { get; private set; }
		
		public int AwardTotal
		{
			get
			{
				// The level-of-the-day part is run through the script again on each read.
				return (int)((AwardObjectivesAndCoins + AwardLOTD));
			}
		}
		
		public void GiveAward()
		{
			// The flag keeps the award to one grant per instance.
			if(!_isAwardGiven)
			{
				_isAwardGiven = true;
				BridgeClass.GiveCoins(AwardTotal);
			
				// Registers AwardTotal plus AwardLOTD, so the level-of-the-day part counts twice
				// here.
				GameStateComplete.Instance.RegisterLevel(LocationParams.CurrentLevel, StarsCount, IsMedal, AwardTotal + AwardLOTD);
			}
		}
	}
}
