using Microsoft.Xna.Framework;

using System;
using System.Text;

using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services;
using ParkingMania.States;
using ParkingMania.Parts;

namespace ParkingMania.Services.Store
{
    internal class EasyBuy
    {
        private static ProductId _iapToBuy = ProductId.CoinPack1;

        public static event EasyBuyAcceptionHandler EasyBuyAccepted = delegate { };
        public delegate void EasyBuyAcceptionHandler(bool isAccepted, ParkingMania.Services.Store.ProductId iapToBuy);

        public EasyBuy() { }

        /// <summary>
        /// Picks IAP the most similarly priced to the target amount and asks the user whether he want to buy it to get money needed. When he makes his decision EasyBuyAccePted handler is invoked with meaning isAccepted if user decided to buy the offered IAP. If accepted there comes recommended IAP product id to buy in param iapToBuy.
        /// </summary>
        /// <param name='targetMoney'>
        /// Target money amount needed.
        /// </param>
        public static void RequestBuyClosestMoneyIap(int currentMoney, int targetMoney)
        {
			// Picks the smallest pack covering the shortfall: up to 100000 gives pack 1, up to
			// 200000 pack 2, up to 500000 pack 3, else pack 4. A zero or negative shortfall still
			// gives pack 1.
			if(targetMoney-currentMoney <= 100000)
			{
				_iapToBuy = ProductId.CoinPack1;
			}
			else if (targetMoney-currentMoney <= 200000)
			{
				_iapToBuy = ProductId.CoinPack2;
			}
			else if (targetMoney-currentMoney <= 500000)
			{
				_iapToBuy = ProductId.CoinPack3;
			}
			else
			{
				_iapToBuy = ProductId.CoinPack4;
			}
            // Both handlers unsubscribe each other on the first answer, so each alert fires
            // exactly one EasyBuyAccepted.
            PlatformCommandsService.Instance.AlertOKClicked += AlertOKClicked;
            PlatformCommandsService.Instance.AlertCancelClicked += AlertCancelClicked;
            string[] moneyString = new string[1];
            // Indexes PacksCount by the offset from CoinPack1, so pack ids must be consecutive
            // starting at CoinPack1.
            moneyString[0] = CoinPackMoney.PacksCount[_iapToBuy-ProductId.CoinPack1].ToString();
			PlatformCommandsService.Instance.ShowAlert(String.Format(LocalizationService.GetText("not_enough_coins"), moneyString), true, LocalizationService.GetText("yes_capital"), LocalizationService.GetText("no"));
        }

        private static void AlertOKClicked()
        {
            PlatformCommandsService.Instance.AlertOKClicked -= AlertOKClicked;
            PlatformCommandsService.Instance.AlertCancelClicked -= AlertCancelClicked;
            EasyBuyAccepted(true, _iapToBuy);
        }

        private static void AlertCancelClicked()
        {
            PlatformCommandsService.Instance.AlertOKClicked -= AlertOKClicked;
            PlatformCommandsService.Instance.AlertCancelClicked -= AlertCancelClicked;
            EasyBuyAccepted(false, _iapToBuy);
        }
    }
}
