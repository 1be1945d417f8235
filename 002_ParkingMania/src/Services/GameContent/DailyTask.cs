using System;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// One task of the day. Play events reach it through the visitors, which call UpdateProgress;
    /// it is completed once Progress reaches NumToComplete, and then pays its Reward once.
    /// </summary>
    public abstract class DailyTask
    {
        protected DailyTask(DailyTaskType type)
        {
            Type = type;
        }

        public DailyTaskType Type { get; private set; }

        public int NumToComplete { get; set; }

        public int Progress { get; private set; }

        public Reward Reward { get; set; }

        public bool IsRewardGiven { get; set; }

        public bool IsCompleted()
        {
            return Progress >= NumToComplete;
        }

        /// <summary>
        /// levelNum is the level the progress comes from, -1 for none.
        /// </summary>
        public virtual void UpdateProgress(int levelNum, int amount)
        {
            Progress = Math.Min(NumToComplete, Progress + amount);
        }

        public abstract void Accept(IDailyTaskVisitor visitor);

        /// <summary>
        /// What the task's text names besides its count: its level, medal, colour or kind.
        /// </summary>
        public virtual string Detail { get { return null; } }

        /// <summary>
        /// Draws the task's own parameters when it is generated; the template may fix them.
        /// </summary>
        protected internal virtual void Setup(JObject template, Random random)
        {
        }

        protected internal virtual void OnSave(ISaver saver)
        {
            saver.Save("Type", Type);
            saver.Save("NumToComplete", NumToComplete);
            saver.Save("Progress", Progress);
            saver.Save("IsRewardGiven", IsRewardGiven);
            saver.Save("Reward", GCSContentLoader.SaveReward(Reward));
        }

        protected internal virtual void OnLoad(ILoader loader)
        {
            NumToComplete = loader.Load("NumToComplete", 1);
            Progress = loader.Load("Progress", 0);
            IsRewardGiven = loader.Load("IsRewardGiven", false);
            Reward = GCSContentLoader.CreateReward(loader.Load<JObject>("Reward"));
        }

        public static DailyTask Create(DailyTaskType type)
        {
            switch (type)
            {
                case DailyTaskType.BuyCarLives: return new DailyTaskBuyCarLives();
                case DailyTaskType.CollectCoins: return new DailyTaskCollectCoins();
                case DailyTaskType.CompleteLevel: return new DailyTaskCompleteLevel();
                case DailyTaskType.CompleteLevelUsingHandling: return new DailyTaskCompleteLevelUsingHandling();
                case DailyTaskType.CompleteNumLevels: return new DailyTaskCompleteNumLevels();
                case DailyTaskType.EarnMedal: return new DailyTaskEarnMedal();
                case DailyTaskType.ExchangeCoins: return new DailyTaskExchangeCoins();
                case DailyTaskType.CompleteLOTD: return new DailyTaskLOTD();
                case DailyTaskType.OpenBooster: return new DailyTaskOpenBooster();
                case DailyTaskType.ParkColor: return new DailyTaskParkColor();
                case DailyTaskType.ParkPlaneTrailer: return new DailyTaskParkPlaneTrailer();
                case DailyTaskType.ParkSubType: return new DailyTaskParkSubType();
                case DailyTaskType.ParkTrailers: return new DailyTaskParkTrailers();
                default: throw new ArgumentException("no daily task of type " + type);
            }
        }

        /// <summary>
        /// The template's value of a parameter, or a random one of the enum's values but skip.
        /// </summary>
        protected static T _Pick<T>(JObject template, string name, Random random, T skip)
        {
            if (template[name] != null)
                return (T)Enum.Parse(typeof(T), (string)template[name]);
            var values = Array.FindAll((T[])Enum.GetValues(typeof(T)), v => !v.Equals(skip));
            return values[random.Next(values.Length)];
        }
    }
}
