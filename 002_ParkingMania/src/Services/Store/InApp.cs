/*
 * Store products: the base InApp carries the product id, the shop id and a displayed price. Each
 * subclass's PurchaseSuccessful applies what was bought to the player's store data, cars, boosters
 * or level packs. Most subclasses use the parameterless base constructor, so their ids are set
 * afterwards. The life products compute a price that grows with the lives already bought.
 */
using System;
using Fuse;
using System.Collections.Generic;
using ParkingMania.States;
using Ixrivan.Engine.Services;
using ParkingMania.Parts;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.Store
{
    public abstract class InApp : IDisposable
    {
        public InApp(ProductId id, string shopProductId)
        {
            ProductId = id;
            ShopProductId = shopProductId;
        }

        /// <summary>
        /// InAppFactory names the product through ProductId and ShopProductId.
        /// </summary>
        protected InApp()
        {
        }

        public ProductId ProductId { set; get; } = ProductId.Undefined;
        public string ShopProductId { set; get; }

        /// <summary>
        /// Shown until a real price is set.
        /// </summary>
        public virtual string PriceString { set; get; } = "—";
        public virtual float Price { set; get; } = 0;
        public bool IsConsumable { protected set; get; }

        public abstract void PurchaseSuccessful();

        public virtual void Dispose() {}
    }

    public class InAppBuyAll : InApp
    {
        public override void PurchaseSuccessful()
        {
            // No spacial action needed, buying other items is always available
        }
    }

    public class InAppAdsRemoval : InApp
    {
        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.RemoveAdsBought = true;
        }
    }

	public class InAppGoldenCar : InApp
	{
        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.GoldenCarBought = true;
            // Unlocks by this product's own id, so ProductId must be set before the purchase
            // completes.
            GCS.CarService.UnlockCarByProductId(ProductId);
        }
	}

    public class InAppLevelPack : InApp
    {
        public int LevelPackNum { private get; set; }

        public override void PurchaseSuccessful()
        {
            // Pack number 0, 1 or 2 unlocks pack 1, 2 or 3; any other number unlocks nothing.
            switch (LevelPackNum)
            {
                case 0:
                    GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack1);
                    break;
                case 1:
                    GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack2);
                    break;
                case 2:
                    GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack3);
                    break;
            }
        }
    }

    public class InAppCoinPack: InApp
    {
        /// <summary>
        /// Must be set before the purchase, or the purchase adds 0.
        /// </summary>
        public int CoinsAmount;

        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.Coins += CoinsAmount;
        }
    }

    public class InAppCoinsMultiplier : InApp
    {
        private int Multiplier { set; get; }

        public InAppCoinsMultiplier(int multiplier)
        {
            Multiplier = multiplier;
        }

        public override void PurchaseSuccessful()
        {
            var level = LevelService.Instance;
            // Adds the current level's coins once more for each step above 1, so 300 coins at
            // multiplier 3 add 600. Skipped without a level service or with a multiplier of 1 or
            // less.
            if(Multiplier > 1 && level != null) PMApplication.StoreData.Coins += level.LevelModel.CoinsMoney * (Multiplier - 1);
            PMApplication.StoreData.DoubleCoinsBought = true;
            // The flag and multiplier are set even when no level was running.
            PMApplication.StoreData.CoinsMultiplier = Multiplier;
        }
    }

    public class InAppMagnifyingGlass : InApp
    {
        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.MagnifyingGlassBought = true;
        }
    }

    public class InAppLife : InApp
	{
        public int NumLivesBoughtInCurrentLevel { set; get; }

        private void _OnGameConfigChanged(IDictionary<GameConfigParam, string> config) 
        {
            // Only keys present in the config change a value; Int32.Parse throws on text that is
            // not an integer.
            if (config.ContainsKey(GameConfigParam.ExtralifeBASE)) 
            {
                _priceBase = Int32.Parse(config[GameConfigParam.ExtralifeBASE]);
            }
            if (config.ContainsKey(GameConfigParam.ExtralifeDELTA)) 
            {
                _priceIncrement = Int32.Parse(config[GameConfigParam.ExtralifeDELTA]);
            }
            if (config.ContainsKey(GameConfigParam.ExtralifeMULTIPLIER)) 
            {
                // Convert.ToSingle reads the text in the current culture.
                _priceMultiplier = Convert.ToSingle(config[GameConfigParam.ExtralifeMULTIPLIER]);
            }
        }

        /// <summary>
        /// 15 times the multiplier to the power of lives bought this level: multiplier 1.5 with 2
        /// bought gives 15 × 2.25 = 33.75. A multiplier of 0 makes it free, and the default 1 keeps
        /// it at 15.
        /// </summary>
        public override float Price { get { return _priceMultiplier == 0 ? 0 : 15 * (float)Math.Pow(_priceMultiplier, NumLivesBoughtInCurrentLevel); } }

        /// <summary>
        /// Two decimals and a dollar sign, such as "33.75$"; the decimal mark follows the current
        /// culture.
        /// </summary>
        public override string PriceString {get {return Price.ToString("F2")+"$";}}

        public override void PurchaseSuccessful()
		{
			PMApplication.StoreData.Lives++;
		}

        private int _priceBase = 100;
        private int _priceIncrement = 20;
        private float _priceMultiplier = 1.0f;
	}

    public class InApp3Lifes : InApp
    {
        private const int THREE_LIVES = 3;

        public override void PurchaseSuccessful()
        {
            // Adds three lives at once.
            PMApplication.StoreData.Lives += THREE_LIVES;
        }
    }

    public partial class InAppExtraCar: InApp
    {
        /// <summary>
        /// Exponent is one less than the lives bought (an extra car is a life), so the first car
        /// costs 15 at any multiplier.
        /// </summary>
        public override float Price { get { return _priceMultiplier == 0 ? 0 : 15 * (float)Math.Pow(_priceMultiplier, PMApplication.StoreData.LivesBought-1); } }

        public override string PriceString { get { return Price.ToString("F2") + "$"; } }

        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.Lives++;
        }

        /// <summary>
        /// The price of the next car grows by this factor with each life bought.
        /// </summary>
        private float _priceMultiplier = 1.0f;
    }

    public class InAppCollectionCarHint: InApp
    {
        /// <summary>
        /// Price is not overridden, so this shows the base price, 0 unless it is set: "0.00$".
        /// </summary>
        public override string PriceString { get { return Price.ToString("F2") + "$"; } }

        public override void PurchaseSuccessful()
        {
        }
    }

    public class InAppMagGlassLocal: InApp
    {
        public override void PurchaseSuccessful()
        {
            PMApplication.StoreData.MagGlasses++;
        }
    }

    public class InAppCar: InApp
    {
        public override void PurchaseSuccessful()
        {
            GCS.CarService.UnlockCarByProductId(ProductId);
            // The car is found by in-app type and this product's store id and delivered only when
            // a game view exists; otherwise it is just unlocked.
            if (GameView.Instance != null)
                GameView.Instance.DeliverCar(GCS.CarService.Cars.Find(c => c.Type == CarType.InAppCar && c.StoreId == ProductId));
        }
    }

	public class InAppBooster: InApp
	{
		public override void PurchaseSuccessful()
		{
			// One general booster per purchase.
			GCS.CarService.BoosterService.AddBoosters(BoosterType.General, 1);
		}
	}

    public class InAppTicketpack: InApp
    {
        public int TicketsNum { private set; get; }

        public InAppTicketpack(int ticketsNum)
        {
            TicketsNum = ticketsNum;
        }

        public override void PurchaseSuccessful()
        {
            // Adds the count fixed at construction.
            PMApplication.StoreData.Tickets += TicketsNum;
        }
    }
}
