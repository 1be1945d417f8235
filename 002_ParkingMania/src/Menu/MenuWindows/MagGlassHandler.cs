using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using System;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  public class MagGlassHandler : IDisposable
  {
    /// <summary>
    /// These are public delegate fields, not events, so any caller can replace them; they start
    /// empty so they can be invoked safely.
    /// </summary>
    public Action BuyMagGlass = delegate { };
    public Action<bool> MagGlassUsed = delegate { };

    private BuyMagGlassDialog _dialog;

    private InAppUIBlocker _blocker = new InAppUIBlocker();

    /// <summary>
    /// The coins a magnifier costs, from the game's configuration.
    /// </summary>
    private readonly int _price;

    public const string PRICE_PARAM = "MAGGLASS_COST";

    public MagGlassHandler()
    {
      _price = GameConfigParam.GetInt(PRICE_PARAM).internalVal;
    }


    /// <summary>
    /// The magnifier is used when the player has one, or has bought it for good; otherwise the
    /// player is asked to buy one with coins.
    /// </summary>
    public void Handle()
    {
      var store = PMApplication.StoreData;
      if (store.MagnifyingGlassBought || store.MagGlasses > 0)
      {
        if (!store.MagnifyingGlassBought)
        {
          store.MagGlasses--;
          PMApplication.Save("magglass");
        }
        MagGlassUsed(true);
        return;
      }
      _dialog = new BuyMagGlassDialog();
      _dialog.YesClicked += _DialogYesClicked;
      _dialog.NoClicked += _DialogNoClicked;
      LayoutManager.Instance.AddWindow(_dialog);
    }

    #region listeners
    /// <summary>
    /// The magnifier is bought with the coins of the bank and used; short of coins, the player
    /// is offered the coin pack that buys it, and the handler hears the answer to its offer.
    /// </summary>
    private void _DialogYesClicked(Window window)
    {
      _CloseDialog();
      var store = PMApplication.StoreData;
      if (store.Coins < _price)
      {
        EasyBuy.EasyBuyAccepted += _OnEasyBuyAccepted;
        EasyBuy.RequestBuyClosestMoneyIap(store.Coins, _price);
        MagGlassUsed(false);
        return;
      }
      store.Coins -= _price;
      PMApplication.GameStats.TotalMoneySpent += _price;
      PMApplication.Save("magglass");
      BuyMagGlass();
      MagGlassUsed(true);
    }

    private void _DialogNoClicked(Window window)
    {
      _CloseDialog();
      MagGlassUsed(false);
    }

    /// <summary>
    /// The coin pack accepted, its payment is asked for with the menu blocked until it ends.
    /// </summary>
    private void _OnEasyBuyAccepted(bool isAccepted, ProductId iapToBuy)
    {
      EasyBuy.EasyBuyAccepted -= _OnEasyBuyAccepted;
      if (!isAccepted)
        return;
      _blocker.Block();
      PlatformServices.Store.RequestPayment(iapToBuy.ToString());
    }
    #endregion //listeners

    private void _CloseDialog()
    {
      _dialog.Hide();
      GE.UiSystem.HideModal(_dialog);
      _dialog = null;
    }

    #region members
    public void Dispose()
    {
      EasyBuy.EasyBuyAccepted -= _OnEasyBuyAccepted;
      _blocker.Unblock();
      if (_dialog != null)
        _CloseDialog();
    }
    #endregion //members
  }
}
