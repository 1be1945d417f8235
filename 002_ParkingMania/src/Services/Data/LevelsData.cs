/*
 * Keeps each level's saved progress (stars, completion and medal) by level id, and reads and
 * writes it through the save system. LevelsData holds the LevelData entries in a dictionary. On
 * save it writes the highest id and then each level's own subtree. On load it first creates blank
 * entries up to that saved id, so every saved level has an object to load into. Adding levels and
 * loading both fire MedalsChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;

namespace ParkingMania.Services.Data
{
	public class LevelData : ISaveable
	{
		private readonly int _id;
		private int _stars;

		/// <summary>
		/// A level with no progress yet: 0 stars, not completed and no medal.
		/// </summary>
		public LevelData(int id)
		{
			_id = id;
		}

		public LevelData(int id, int stars, bool isMedal)
		{
			_id = id;
			_stars = stars;
			IsMedal = isMedal;
		}

		/// <summary>
		/// Progress read from a save of the older format.
		/// </summary>
		public LevelData(int id, int stars, bool isMedal, bool isCompleted) : this(id, stars, isMedal)
		{
			IsCompleted = isCompleted;
		}

		public int Stars { get { return _stars; } }

		public bool IsCompleted { get; private set; }
        
		public int ID { get { return _id; } }

		public bool IsMedal { get; private set; }
        
		/// <summary>
		/// True only for the ids listed in NIGHT_LEVELS.
		/// </summary>
		public bool IsNight { get { return NIGHT_LEVELS.Contains(_id); } }

		public void OnSave(ISaver saverLocal, ISaver saverServer)
		{
			// Each level writes inside its own subtree, "Level7" for id 7, so the same keys repeat
			// for every level.
			saverLocal.EnterSubtree("Level" + _id);
			saverLocal.Save("Stars", _stars);
			saverLocal.Save("IsCompleted", IsCompleted);
			saverLocal.Save("IsMedal", IsMedal);
			saverLocal.LeaveSubtree();
		}

		public void OnLoad(ILoader loader)
		{
			loader.EnterSubtree("Level" + _id);
			_stars = loader.Load("Stars", _stars);
			IsCompleted = loader.Load("IsCompleted", IsCompleted);
			IsMedal = loader.Load("IsMedal", IsMedal);
			loader.LeaveSubtree();
		}

		private static readonly int[] NIGHT_LEVELS =
		{
			8, 16, 24, 32, 40
		};
	}

	public class LevelsData : ISaveable
	{
		private Action _medalsChanged;
        public event Action MedalsChanged
		{
			add { _medalsChanged += value; }
			remove { _medalsChanged -= value; }
		}


		/// <summary>
		/// Levels up to the saved highest id are kept even when no level list has added them.
		/// </summary>
		public void OnLoad(ILoader loader)
		{
			// Example: with levels 1 to 3 in memory and a saved MaxLevelId of 5, blank levels 4
			// and 5 are created and then all five read their subtrees.
			int maxLevelId = loader.Load("MaxLevelId", MaxLevelId);
			for (int id = 1; id <= maxLevelId; id++)
			{
				if (!_levels.ContainsKey(id))
					_levels[id] = new LevelData(id);
			}
			foreach (var level in _levels.Values)
				level.OnLoad(loader);
			// Fires after every level has loaded, whether or not any medal changed.
			_medalsChanged?.Invoke();
		}

		public void OnSave(ISaver saverLocal, ISaver saverServer)
		{
			saverLocal.Save("MaxLevelId", MaxLevelId);
			foreach (var level in _levels.Values)
				level.OnSave(saverLocal, saverServer);
		}

		public void AddMultipleLevels(List<LevelData> levelDatas)
		{
			levelDatas.ForEach(AddLevel);
			_medalsChanged?.Invoke();
		}
		
		public void AddOneLevel(LevelData levelData)
		{
			AddLevel(levelData);
			_medalsChanged?.Invoke();
		}

		/// <summary>
		/// Replaces the level of the same id.
		/// </summary>
		private void AddLevel(LevelData newLevelData)
		{
			// Replaces any level that has the same id.
			_levels[newLevelData.ID] = newLevelData;
		}
		
        public int CompletedLevelsNumber
		{ 
			get 
			{ 
				return _levels.Values.Count(l => l.IsCompleted);
			}
		} 

		/// <summary>
		/// 0 while no level is completed.
		/// </summary>
		public int HighestCompletedLevelNumber 
		{
			get
			{
				// Example: completed levels 2 and 5 give 5, and no completed level gives 0.
				return _levels.Values.Where(l => l.IsCompleted).Select(l => l.ID).DefaultIfEmpty(0).Max();
			}
		}

		private int MaxLevelId
		{
			// The highest id held, or 0 when there are none; this is the id OnSave writes.
			get { return _levels.Keys.DefaultIfEmpty(0).Max(); }
		}

		private readonly Dictionary <int, LevelData> _levels = new Dictionary<int, LevelData>();

		public LevelData this[int id]
		{
			get { return _levels[id]; }
		}

		public IEnumerable<LevelData> AllLevels { get { return _levels.Values; } }

		public void Clear()
		{
			_levels.Clear();
		}
	} 
}
