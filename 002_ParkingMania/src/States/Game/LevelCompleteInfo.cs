/*
 * Works out what a finished level pays: 20 percent of the objectives' money and of any
 * level-of-the-day coins, 5 percent of the coins picked up, less 20 percent of the fines, and a
 * medal from the stars. GiveAward applies it once to the bank and the saved level data, while the
 * other members only read. Each construction also sets the static LastMedalType.
 */
using System;
using Ixrivan.Engine.Components;
using ParkingMania.Model;
using Microsoft.Xna.Framework;
using System.Linq;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;
using ParkingMania.Model.LevelModels;
using ParkingMania.States.MapMenu;

namespace ParkingMania.States.Game
{
	public class LevelCompleteInfo
	{
		int _awardObjectives;
		/// <summary>
		/// Percent of collected coins paid out; AwardCoins divides it by 100f.
		/// </summary>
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
			
			// The money of the level's objectives done.
			_awardObjectives = levelModel.ObjectivesMoney;

			// Integer maths truncates: 250 money gives 250 * 20 / 100 = 50, and 7 gives 1.
			_awardObjectives = _awardObjectives * 20 / 100;
			
			if(levelModel.LevelData.LevelOfTheDayCoins > 0)
				_awardLOTD = levelModel.LevelData.LevelOfTheDayCoins * 20/100;

			int objectivesAndCoins = AwardObjectivesAndCoins;
			// Victory music is forced here only for a successful level that pays no objectives,
			// coins or level-of-the-day coins, and only with music enabled.
			if(levelModel.Result == LevelResult.Success && objectivesAndCoins == 0 && _awardLOTD == 0 && PMApplication.Preferences.MusicEnabled)
				Ixrivan.Engine.GE.Sound.ForcePlayMusic("music_victory.ogg");

			// 3 stars or more give first place with isMedal and gold without; 2 give silver; 1 or
			// 0 give bronze.
			MedalType = starsCount >= 3 ? (isMedal ? LevelScoreMedalType.FIRST_PLACE : LevelScoreMedalType.GOLD_MEDAL)
				: starsCount == 2 ? LevelScoreMedalType.SILVER_MEDAL : LevelScoreMedalType.BRONZE_MEDAL;
			LastMedalType = MedalType;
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
				var coinsCollectedBunches = coinsBunches.Where(b => b.InitParams.GetParam<bool>(b, EntityParams.IsCollected));
				// Each coin's Cost is read as a float and cut to an int before summing.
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
			// E.g. 130 coins collected give 130 × 0.05 = 6.5, truncated to 6.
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
				
				// Only a level completed pays its level-of-the-day award.
				return _levelModel.Result == LevelResult.Success ? _awardLOTD : 0;
			}
		}
		
		/// <summary>
		/// Each offence costs 50, 100 or 200 by cause, before the 20 percent in FineTotal; e.g. 1
		/// red light and 2 car damages give 50 + 200 = 250, so FineTotal is 50.
		/// </summary>
		public int FineRedLight
		{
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

		int FinesRedLight { get { return _finesManager.FinesCount(FineCause.RedLight); } }
		int FinesCarDamage { get { return _finesManager.FinesCount(FineCause.CarDamage); } }
		int FinesTrafficDamage { get { return _finesManager.FinesCount(FineCause.TrafficDamage); } }

		public int FineTotal
		{
			// 20 percent of the fines above, as the awards are.
			get { return (FineRedLight + FineCarDamage + FineTrafficDamage)*20/100; }
		}

		public int StarsCount { get; private set; }

		public LevelModel LevelModel { get { return _levelModel; } }

		public int LevelNum { get { return _levelModel.LevelNum; } }

		public bool IsLevelCompletedInTime { get { return _levelModel.IsCompletedInTime; } }

		public LevelScoreMedalType MedalType { get; private set; }

		/// <summary>
		/// The medal of the level completed last.
		/// </summary>
		public static LevelScoreMedalType LastMedalType { get; private set; }

		public bool IsMedal { get; private set; }
		
		public int AwardTotal
		{
			get
			{
				return AwardObjectivesAndCoins + AwardLOTD;
			}
		}
		
		public void GiveAward()
		{
			if(!_isAwardGiven)
			{
				// Set first, so later calls on this instance change nothing.
				_isAwardGiven = true;
				// The fines are paid out of the award, down to no coins left.
				var bank = PMApplication.StoreData;
				// E.g. 40 coins, AwardTotal 30 and FineTotal 100 give max(0, −30) = 0.
				bank.Coins = Math.Max(0, bank.Coins + AwardTotal - FineTotal);
				// The full FineTotal is added to the stats, whatever the floor at 0 took off.
				PMApplication.GameStats.CoinsSpentOnFines += FineTotal;
			
				// The level keeps its best stars and medal.
				var level = PMApplication.LevelsData[LevelNum];
				// The saved level keeps the higher star count and any medal ever won, and the last
				// argument is always true.
				PMApplication.LevelsData.AddOneLevel(new LevelData(LevelNum, Math.Max(StarsCount, level.Stars), IsMedal || level.IsMedal, true));
			}
		}
	}
}
