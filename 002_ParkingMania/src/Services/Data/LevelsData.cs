using System;
using System.Linq;
using System.Collections.Generic;
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;

namespace ParkingMania.Services.Data
{
	/// <summary>
	/// Saved progress for one level, identified by id.
	/// </summary>
	public class LevelData : ISaveable
	{
		private readonly int _id;
		private int _stars;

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

		public int Stars { get { return _stars; } }

		public bool IsCompleted { get; private set; }
        
		public int ID { get { return _id; } }

		public bool IsMedal { get; private set; }
        
		/// <summary>
		/// Night status comes only from the fixed NIGHT_LEVELS id list.
		/// </summary>
		public bool IsNight { get { return NIGHT_LEVELS.Contains(_id); } }

		public void OnSave(ISaver saverLocal, ISaver saverServer)
		{
		}

		public void OnLoad(ILoader loader)
		{
		}

		private static readonly int[] NIGHT_LEVELS =
		{

		};
	}

	/// <summary>
	/// Progress for all levels, keyed by id.
	/// </summary>
	public class LevelsData : ISaveable
	{
		private Action _medalsChanged;
        public event Action MedalsChanged
		{
			add { _medalsChanged += value; }
			remove { _medalsChanged -= value; }
		}


		public void OnLoad(ILoader loader)
		{
		}

		public void OnSave(ISaver saverLocal, ISaver saverServer)
		{
		}

		public void AddMultipleLevels(List<LevelData> levelDatas)
		{
		}
		
		public void AddOneLevel(LevelData levelData)
		{

		}

		private void AddLevel(LevelData newLevelData)
		{
		}
		
        public int CompletedLevelsNumber
		{ 
			get 
			{ 
				return 0;
			}
		} 

		public int HighestCompletedLevelNumber 
		{
			get
			{
				return 0;
			}
		}

		private int MaxLevelId
		{
			get { return 0; }
		}

		private readonly Dictionary <int, LevelData> _levels = new Dictionary<int, LevelData>();

		public LevelData this[int id]
		{
			// An unknown id throws KeyNotFoundException.
			get { return _levels[id]; }
		}

		public IEnumerable<LevelData> AllLevels { get { return _levels.Values; } }

		public void Clear()
		{
			_levels.Clear();
		}
	} 
}
