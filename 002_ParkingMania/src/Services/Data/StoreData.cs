/*
 * Holds the player's store state: purchase flags; coin, ticket, magnifying glass and life
 * balances; and how many lives were bought. OnSave and OnLoad move these through the save system
 * by key. Init reads the remote game config for the life costs and the four coin pack slots. Until
 * Init runs, the coin pack properties keep their defaults and CoinpackInAppsIds is null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Fuse;
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;
using ParkingMania.Services.GameContent;
using Foundation;
using ParkingMania.Services.Store;

namespace ParkingMania.Services.Data
{
    public partial class StoreData : ISaveable
    {
        public static bool IsForcedHoliday = false;

        public bool RemoveAdsBought;

        public bool GoldenCarBought;

        public bool DoubleCoinsBought;
        public bool MagnifyingGlassBought;

        /// <summary>
        /// Loaded with its current value as the default, like the balances below.
        /// </summary>
        public int CoinsMultiplier;

        /// <summary>
        /// The player's bank: coins, tickets, magnifying glasses and lives to spend.
        /// </summary>
        public int Coins;
        public int Tickets;
        public int MagGlasses;
        public int Lives;

        /// <summary>
        /// Null until Init has loaded the config.
        /// </summary>
        private List<ProductId> _coinpackInAppsIds;

        private int _livesBought = 0;
        
        public int LivesBought { get { return _livesBought; } set { _livesBought = value; } }

        private int _life1Cost = 0;
        private int _life2Cost = 0;
        private int _life3Cost = 0;

        public StoreData() { }

        public ProductId CoinPack1 { get; private set; }
        public ProductId CoinPack2 { get; private set; }
        public ProductId CoinPack3 { get; private set; }
        public ProductId CoinPack4 { get; private set; }

        public IEnumerable<ProductId> CoinpackInAppsIds { get { return _coinpackInAppsIds; } }

        /// <summary>
        /// True when slot 1 shows coin pack 4 in either variant.
        /// </summary>
        public bool IsSpecialOfferEnabled { get { return CoinPack1 == ProductId.CoinPack4 || CoinPack1 == ProductId.CoinPack4Alt; } }

        /// <summary>
        /// Two bought lives count as all of them.
        /// </summary>
        public bool IsAllLifesBought { get { return _livesBought >= 2; } }

        public void Init()
        {
            _LoadFuseConfig();
        }

        public int NextLifeCost
        {
            get
            {
                // Example: with no lives bought the cost is LIFE_1_COST; with one or more it is
                // LIFE_2_COST.
                return _livesBought < 1 ? _life1Cost : _life2Cost;
            }
        }
        
        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            saverLocal.Save("RemoveAdsBought", RemoveAdsBought);
            saverLocal.Save("GoldenCarBought", GoldenCarBought);
            saverLocal.Save("DoubleCoinsBought", DoubleCoinsBought);
            saverLocal.Save("MagnifyingGlassBought", MagnifyingGlassBought);
            saverLocal.Save("CoinsMultiplier", CoinsMultiplier);
            saverLocal.Save("LivesBought", _livesBought);
            saverLocal.Save("Coins", Coins);
            saverLocal.Save("Tickets", Tickets);
            saverLocal.Save("MagGlasses", MagGlasses);
            saverLocal.Save("Lives", Lives);
        }

        public void OnLoad(ILoader loader)
        {
            // Purchase flags and LivesBought fall back to false and 0 when missing, while the
            // balances and the multiplier keep their current values.
            RemoveAdsBought = loader.Load("RemoveAdsBought", false);
            GoldenCarBought = loader.Load("GoldenCarBought", false);
            DoubleCoinsBought = loader.Load("DoubleCoinsBought", false);
            MagnifyingGlassBought = loader.Load("MagnifyingGlassBought", false);
            CoinsMultiplier = loader.Load("CoinsMultiplier", CoinsMultiplier);
            _livesBought = loader.Load("LivesBought", 0);
            Coins = loader.Load("Coins", Coins);
            Tickets = loader.Load("Tickets", Tickets);
            MagGlasses = loader.Load("MagGlasses", MagGlasses);
            Lives = loader.Load("Lives", Lives);
        }

        /// <summary>
        /// The remote config sets the cost of each bought life and which coin pack, 1 to 4, each
        /// of the four bank slots shows, in its A or its Alt price variant.
        /// </summary>
        private void _LoadFuseConfig()
        {
            _life1Cost = GameConfigParam.GetInt("LIFE_1_COST").internalVal;
            _life2Cost = GameConfigParam.GetInt("LIFE_2_COST").internalVal;
            _life3Cost = GameConfigParam.GetInt("LIFE_3_COST").internalVal;
            // Any non-zero COINPACKS_ALT picks the Alt variant for all four slots.
            bool isAlt = GameConfigParam.GetInt("COINPACKS_ALT").internalVal != 0;
            CoinPack1 = _GetCoinPack(GameConfigParam.GetInt("COINPACK_SLOT_1").internalVal, isAlt);
            CoinPack2 = _GetCoinPack(GameConfigParam.GetInt("COINPACK_SLOT_2").internalVal, isAlt);
            CoinPack3 = _GetCoinPack(GameConfigParam.GetInt("COINPACK_SLOT_3").internalVal, isAlt);
            CoinPack4 = _GetCoinPack(GameConfigParam.GetInt("COINPACK_SLOT_4").internalVal, isAlt);
            // Rebuilt on each load, in slot order.
            _coinpackInAppsIds = new List<ProductId> { CoinPack1, CoinPack2, CoinPack3, CoinPack4 };
        }

        private static ProductId _GetCoinPack(int packNum, bool isAlt)
        {
            // Enum arithmetic: a slot value of 3 gives CoinPack1 + 2, which relies on each
            // variant's packs being listed one after another in ProductId.
            return (isAlt ? ProductId.CoinPack1Alt : ProductId.CoinPack1) + (packNum - 1);
        }

        private void _OnGameConfigChanged(IDictionary<GameConfigParam, string> config)
        {
            // Reloads the costs and slots whenever it is called; the config argument itself is not
            // read.
            _LoadFuseConfig();
        }
    }
}
