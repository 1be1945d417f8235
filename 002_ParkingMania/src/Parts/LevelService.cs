using Ixrivan.Engine.Components;
using ParkingMania.Model;

namespace ParkingMania.Parts
{
    /// <summary>
    /// The level being played: its model, its space and the car the player drives. Instance is
    /// null while no level is played.
    /// </summary>
    public class LevelService
    {
        private LevelService(LevelModel levelModel)
        {
            LevelModel = levelModel;
        }

        public static LevelService Instance { get; private set; }

        internal static void Start(LevelModel levelModel)
        {
            Instance = new LevelService(levelModel);
        }

        internal static void Stop(LevelModel levelModel)
        {
            if (Instance != null && Instance.LevelModel == levelModel)
                Instance = null;
        }

        public LevelModel LevelModel { get; private set; }

        public Bunch CarBunch { get { return LevelModel.CurrentPlayerCarBunch; } }

        public Space Space { get { return LevelModel.Space; } }
    }
}
