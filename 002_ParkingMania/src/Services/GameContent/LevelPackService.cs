/*
 * Builds the list of level packs from the loaded pack records in file order, and registers each
 * record's objectives with the objective service against its pack, which therefore must exist
 * before this constructor runs. In-app packs keep a bought flag. UnlockPackByProductId sets it and
 * raises PackUnlocked, and OnSave and OnLoad keep it in the local profile only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.Store;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The level packs of Content/Data/LevelPacks.json, with their objectives registered, and the
    /// in-app packs bought.
    /// </summary>
    public class LevelPackService : ISaveable
    {
        private readonly List<LevelPack> _levels = new List<LevelPack>();

        public LevelPackService()
        {
            foreach (var data in GCSContentLoader.LevelPacks)
            {
                // Enum.Parse throws on a Type name it does not know, which stops construction.
                var type = (LevelPackType)Enum.Parse(typeof(LevelPackType), (string)data["Type"]);
                // Only IAP records need a StoreId; a missing or unknown one throws for them.
                LevelPack pack = type == LevelPackType.IAP
                    ? new LevelPackIAP { StoreId = (ProductId)Enum.Parse(typeof(ProductId), (string)data["StoreId"]) }
                    : new LevelPack();
                pack.Num = (int)data["Num"];
                pack.Type = type;
                pack.Difficulty = (int)data["Difficulty"];
                _levels.Add(pack);
                // The objectives are created from the same record, so each is tied to the pack
                // just added.
                foreach (var objective in GCSContentLoader.CreateObjectives(data))
                    GCS.ObjectiveService.AddObjective(objective, pack);
            }
        }

        public IEnumerable<LevelPack> Levels { get { return _levels; } }

        public event Action<LevelPack> PackUnlocked;

        public LevelPack GetPackByNum(int num)
        {
            // An unknown number throws InvalidOperationException from First.
            return _levels.First(p => p.Num == num);
        }

        /// <summary>
        /// Makes the in-app packs of a bought product available.
        /// </summary>
        public void UnlockPackByProductId(ProductId id)
        {
            // Packs already bought are skipped, so a repeated unlock raises PackUnlocked at most
            // once per pack. One product can unlock several packs.
            foreach (var pack in _levels.OfType<LevelPackIAP>().Where(p => p.StoreId == id && !p.IsBought))
            {
                pack.IsBought = true;
                OnPackUnlocked(pack);
            }
        }

        public void OnPackUnlocked(LevelPack pack)
        {
            // With no subscriber nothing is raised.
            PackUnlocked?.Invoke(pack);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            // The server saver is not used. The key joins the prefix and the pack number, e.g.
            // "LevelPackBought4".
            foreach (var pack in _levels.OfType<LevelPackIAP>())
                saverLocal.Save("LevelPackBought" + pack.Num, pack.IsBought);
        }

        public void OnLoad(ILoader loader)
        {
            // A missing key loads as not bought; packs that are not in-app are untouched.
            foreach (var pack in _levels.OfType<LevelPackIAP>())
                pack.IsBought = loader.Load("LevelPackBought" + pack.Num, false);
        }
    }
}
