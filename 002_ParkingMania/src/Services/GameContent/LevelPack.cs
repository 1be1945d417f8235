using System.Collections.Generic;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// One level of the map, numbered from 1. An always-open pack is available at once, a
    /// condition pack once its objectives are done, an in-app pack once it is bought.
    /// </summary>
    public class LevelPack : IObjectiveReceiver
    {
        public int Num;

        public LevelPackType Type;

        public int Difficulty;

        public List<Objective> Objectives = new List<Objective>();

        public virtual int AvailableType
        {
            get
            {
                bool isAvailable = Type != LevelPackType.Condition || Objectives.TrueForAll(o => o.IsDone);
                return (int)(isAvailable ? LevelPackAvailableType.Available : LevelPackAvailableType.Locked);
            }
        }

        public bool IsComplete { get { return PMApplication.LevelsData[Num].IsCompleted; } }

        public void AddObjective(Objective objective)
        {
            Objectives.Add(objective);
        }

        public void ObjectiveDone(Objective objective)
        {
            if (AvailableType == (int)LevelPackAvailableType.Available)
                GCS.LevelPackService.OnPackUnlocked(this);
        }
    }

    /// <summary>
    /// A level pack sold in the store, available once its product is bought.
    /// </summary>
    public class LevelPackIAP : LevelPack
    {
        public ParkingMania.Services.Store.ProductId StoreId;

        public bool IsBought;

        public override int AvailableType
        {
            get { return (int)(IsBought ? LevelPackAvailableType.Available : LevelPackAvailableType.Locked); }
        }
    }

    /// <summary>
    /// The level of the day as the map shows it: the chosen pack and the coins it pays.
    /// </summary>
    public class LevelPackLevelOfTheDay : LevelPack
    {
        public LevelPackLevelOfTheDay(LevelPack pack, int reward, bool isFinished)
        {
            Num = pack.Num;
            Type = LevelPackType.LOTD;
            Difficulty = pack.Difficulty;
            Reward = reward;
            IsFinished = isFinished;
        }

        public int Reward { get; private set; }

        public bool IsFinished { get; private set; }
    }
}
