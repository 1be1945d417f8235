using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.SaveGame;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The sticker book of Content/Data/Stickers.json: big stickers whose pieces come out of
    /// boosters, bought with tickets or won. A big sticker is complete when all its pieces are
    /// stuck, a collection when all big stickers of a car type are.
    /// </summary>
    public class StickerBookService : ISaveable
    {
        public class BoosterInfo
        {
            public BoosterType Type;
            public int Price;
            public string Image;
            public int StickersNum;
        }

        private readonly List<BoosterInfo> _boosters;
        private readonly List<JObject> _consumables;

        public StickerBookService()
        {
            var content = GCSContentLoader.Load<JObject>("Stickers.json");
            ConsumableChance = (int)content["ConsumableChance"];
            _boosters = content["Boosters"].ToObject<List<BoosterInfo>>();
            _consumables = content["Consumables"].ToObject<List<JObject>>();
            BigStickers = new List<BigSticker>();
            foreach (var data in content["BigStickers"])
            {
                var size = (BigStickerSize)Enum.Parse(typeof(BigStickerSize), (string)data["Size"]);
                var bigSticker = new BigSticker(size);
                bigSticker.Type = (StickerType)Enum.Parse(typeof(StickerType), (string)data["Type"]);
                bigSticker.ImageName = (string)data["Image"];
                int pieces = bigSticker.Size == BigStickerSize.FourPieces ? 4 : 2;
                for (int i = 1; i <= pieces; i++)
                    bigSticker.AddSticker(new StickerCar(bigSticker.ImageName + "_" + i, i, bigSticker.Type));
                BigStickers.Add(bigSticker);
            }
        }

        public List<BigSticker> BigStickers { get; private set; }

        /// <summary>
        /// Percent chance of a consumable in place of a piece.
        /// </summary>
        public int ConsumableChance { get; private set; }

        public event Action<int> NotEnoughTickets;
        public event Action<BigSticker> BigStickerCompleted;

        public BoosterInfo GetBoosterInfo(BoosterType type)
        {
            return _boosters.First(b => b.Type == type);
        }

        public StickerConsumable CreateConsumable(Random random)
        {
            var data = _consumables[random.Next(_consumables.Count)];
            return new StickerConsumable((string)data["Image"], GCSContentLoader.CreateReward((JObject)data["Reward"]));
        }

        /// <summary>
        /// Pays the booster's price in tickets and opens it; null, after NotEnoughTickets with the
        /// price, when the bank has fewer tickets.
        /// </summary>
        public Booster BuyBooster(BoosterType type)
        {
            int price = GetBoosterInfo(type).Price;
            var bank = PMApplication.StoreData;
            if (bank.Tickets < price)
            {
                NotEnoughTickets?.Invoke(price);
                return null;
            }
            bank.Tickets -= price;
            return _Open(type);
        }

        /// <summary>
        /// Opens a booster the player owns; null when there is none of the type.
        /// </summary>
        public Booster OpenBooster(BoosterType type)
        {
            return GCS.CarService.BoosterService.TakeBooster(type) ? _Open(type) : null;
        }

        /// <summary>
        /// The pieces of the book not stuck yet.
        /// </summary>
        public int StickersToStick { get { return BigStickers.Sum(b => b.Stickers.Count(s => !s.IsOpened)); } }

        public int CompletedBigStickersNum { get { return BigStickers.Count(b => b.IsOpened); } }

        public int CompletedCollectionsNum
        {
            get { return BigStickers.GroupBy(b => b.Type).Count(g => g.All(b => b.IsOpened)); }
        }

        Booster _Open(BoosterType type)
        {
            var booster = new Booster(type);
            booster.Generate();
            var completed = BigStickers.Where(b => b.IsOpened).ToList();
            int collections = CompletedCollectionsNum;
            booster.GiveAward();
            PMApplication.GameStats.TotalBoostersOpened++;
            var visitor = new DailyTasksVisitorInMenu();
            visitor.Setup(type);
            GCS.DailyTasksService.Visit(visitor);
            foreach (var bigSticker in BigStickers.Where(b => b.IsOpened).Except(completed).ToList())
                BigStickerCompleted?.Invoke(bigSticker);
            GCS.AchievementService.CheckAchievement(AchievementType.BigStickersCollected, CompletedBigStickersNum);
            if (CompletedCollectionsNum > collections)
                GCS.AchievementService.CheckAchievement(AchievementType.CollectionCompleted, CompletedCollectionsNum);
            return booster;
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            foreach (var sticker in BigStickers.SelectMany(b => b.Stickers))
                saverLocal.Save("Sticker" + sticker.ImageName, sticker.IsOpened);
        }

        public void OnLoad(ILoader loader)
        {
            foreach (var sticker in BigStickers.SelectMany(b => b.Stickers))
                sticker.IsOpened = loader.Load("Sticker" + sticker.ImageName, false);
        }
    }
}
