using System;
using Fuse;
using System.Collections.Generic;
using ParkingMania.States;
using ParkingMania.Parts.Components;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Storage;

namespace ParkingMania.Services.Store
{
    public abstract class InApp : IDisposable
    {
        public InApp(ProductId id, string shopProductId)
        {
            ProductId = id;
            ShopProductId = shopProductId;
        }

        public ProductId ProductId { set; get; } = ProductId.Undefined;
        public string ShopProductId { set; get; }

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
            TextureDictionary.AddingOperationType = TextureDictionary.TextureDictionaryAddingOperationType.WillNotBeAdsTexture;
            TextureDictionary.Init();
            ApplicationService.Instance.OnAdsRemoved();
        }
    }

	public class InAppGoldenCar : InApp
	{
        public override void PurchaseSuccessful()
        {
            SaveGameService.Instance.Data.HasGoldenCar = true;
        }
	}

    public class InAppLevelPack : InApp
    {
        public int LevelPackNum { private get; set; }

        public override void PurchaseSuccessful()
        {
            switch (LevelPackNum)
            {
                case 0:
                    SaveGameService.Instance.Data.HasLevelPack1 = true;
                    break;
                case 1:
                    SaveGameService.Instance.Data.HasLevelPack2 = true;
                    break;
                case 2:
                    SaveGameService.Instance.Data.HasLevelPack3 = true;
                    break;
            }
        }
    }

    public class InAppCoinPack: InApp
    {
        public int CoinsAmount;

        public override void PurchaseSuccessful()
        {
            SaveGameService.Instance.Data.CoinsCount += (uint)CoinsAmount;
        }
    }

    public class InAppCoinsMultiplier : InApp
    {
        private int Multiplier { set; get; }

        public override void PurchaseSuccessful()
        {
            // Pays the extra share of the current level money: with multiplier 3 and 100 money,
            // 200 more coins.
            if(Multiplier > 1) SaveGameService.Instance.Data.CoinsCount += (uint)LevelOverState.Instance.Money * ((uint)Multiplier - 1); // We need to give player money he didn't take before BuyAll Product was bought
            SaveGameService.Instance.Data.MoneyMultiplier = (uint)Multiplier;
        }
    }

    public class InAppMagnifyingGlass : InApp
    {
        public override void PurchaseSuccessful()
        {
        }
    }

    public class InAppLife : InApp
	{
        public int NumLivesBoughtInCurrentLevel { set; get; }

        public override void Dispose()
        { 
            Fuse.FuseManager.GameConfigChanged -= _OnGameConfigChanged;
        }

        private void _OnGameConfigChanged(IDictionary<GameConfigParam, string> config) 
        {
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
                _priceMultiplier = Convert.ToSingle(config[GameConfigParam.ExtralifeMULTIPLIER]);
            }
        }

        /// <summary>
        /// 15 times multiplier to the power of lives already bought, for example multiplier 2 with
        /// 2 lives bought gives 60. A zero multiplier gives price 0.
        /// </summary>
        public override float Price { get { return _priceMultiplier == 0 ? 0 : 15 * (float)Math.Pow(_priceMultiplier, NumLivesBoughtInCurrentLevel); } }

        public override string PriceString {get {return Price.ToString("F2")+"$";}}

        public override void PurchaseSuccessful()
		{
			SaveGameService.Instance.Data.ExtraLivesNum++;
		}

        private int _priceBase = 100;
        private int _priceIncrement = 20;
        private float _priceMultiplier = 1.0f;
	}

    public class InApp3Lifes : InApp
    {
        public override void PurchaseSuccessful()
        {
            SaveGameService.Instance.Data.ExtraLivesNum += SaveGameService.ExtraLivesNumReset;
        }
    }

    public partial class InAppExtraCar: InApp
    {
        /// <summary>
        /// Exponent is one less than the cars bought in the current level, so the first car costs
        /// 15 at any multiplier.
        /// </summary>
        public override float Price { get { return _priceMultiplier == 0 ? 0 : 15 * (float)Math.Pow(_priceMultiplier, LevelOverScreen.Instance.NumCarsBoughtInCurrentLevel-1); } }

        public override string PriceString { get { return Price.ToString("F2") + "$"; } }

        public override void PurchaseSuccessful()
        {
            SaveGameService.Instance.Data.IsMenuShouldBeUpdated = true;
            _AvailableCarsService.Instance.OnExtraCarBought();
        }
    }

    public class InAppCollectionCarHint: InApp
    {
        public override string PriceString { get { return Price.ToString("F2") + "$"; } }

        public override void PurchaseSuccessful()
        {
        }
    }

    public class InAppMagGlassLocal: InApp
    {
        public override void PurchaseSuccessful()
        {
            ParkingMania.Services.MagnifyingGlassService.Instance.HasPurchased = true;
        }
    }

    public class InAppCar: InApp
    {
        public override void PurchaseSuccessful()
        {
            if (LevelAttemptService.Instance.LevelAttemptModel.Owner is ParkingMania.States.Game.SuitcaseState.SuitcaseStateLevel) {
                DrawableManager.Instance.GlobalEnable("carsuitcase", true);
                return;
            }

            if (GameView.Instance != null)
                GameView.Instance.DeliverCar();
        }
    }

	public class InAppBooster: InApp
	{
		public override void PurchaseSuccessful()
		{
			SaveGameService.Instance.Data.SpeedBoosterCount++;
		}
	}

    public class InAppTicketpack: InApp
    {
        public int TicketsNum { private set; get; }

        public override void PurchaseSuccessful()
        {
            SaveGameService.Instance.Data.SuitcaseCount += TicketsNum;

            ParkingMania.Services.FlurryService.Instance.LogComplexAppAction(ParkingMania.Services.FlurryService.AC_PURCHASINGS, "Suitcase purchased", "Count", TicketsNum);
        }
    }
}
