using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Framework.Timer;
using Fuse;
using ParkingMania.Services.SaveGame;
using ParkingMania.Model;
using ParkingMania.Services.GameContent;
using Foundation;
using ParkingMania.Services.Store;
using ParkingMania.Model.MyStuff;
using Ixrivan.Engine.Services.Persistency;

namespace ParkingMania.Services.Data
{
    public partial class StoreData : ISaveable
    {
        public static bool IsForcedHoliday = false;

        public bool RemoveAdsBought;

        public bool GoldenCarBought;

        public bool DoubleCoinsBought;
        public bool MagnifyingGlassBought;

        public int CoinsMultiplier;

        private List<ProductId> _coinpackInAppsIds;

        private int _livesBought = 0;
        
        public int LivesBought { set { _livesBought = value; } }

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
        /// The offer is on only when the first coin pack is one of the two big-pack variants.
        /// </summary>
        public bool IsSpecialOfferEnabled { get { return CoinPack1 == ProductId.BigPack4A || CoinPack1 == ProductId.BigPack4B; } }

        /// <summary>
        /// Two bought lives is the maximum. The third-life cost is never used by NextLifeCost.
        /// </summary>
        public bool IsAllLifesBought { get { return _livesBought >= 2; } }

        public void Init()
        {
        }

        public int NextLifeCost
        {
            get
            {
                // The first cost applies before any purchase, and the second cost applies after
                // that.
                return _livesBought < 1 ? _life1Cost : _life2Cost;
            }
        }
        
        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
        }

        public void OnLoad(ILoader loader)
        {
        }

        private void _OnGameConfigChanged(IDictionary<GameConfigParam, string> config)
        {
            _LoadFuseConfig();
        }
    }
}
