using System;
using System.Collections.Generic;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The boosters the player owns, by type, won as rewards and not opened yet.
    /// </summary>
    public class BoosterService : ISaveable
    {
        private readonly Dictionary<BoosterType, int> _boosters = new Dictionary<BoosterType, int>();

        public int GetCount(BoosterType type)
        {
            int count;
            _boosters.TryGetValue(type, out count);
            return count;
        }

        public void AddBoosters(BoosterType type, int amount)
        {
            _boosters[type] = GetCount(type) + amount;
        }

        /// <summary>
        /// Takes one booster of the type; false when there is none.
        /// </summary>
        public bool TakeBooster(BoosterType type)
        {
            if (GetCount(type) == 0)
                return false;
            AddBoosters(type, -1);
            return true;
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
                saverLocal.Save("Boosters" + type, GetCount(type));
        }

        public void OnLoad(ILoader loader)
        {
            foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
                _boosters[type] = loader.Load("Boosters" + type, 0);
        }
    }
}
