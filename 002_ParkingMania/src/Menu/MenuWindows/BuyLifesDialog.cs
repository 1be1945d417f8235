using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Store;
using Microsoft.Xna.Framework;
using System;
using ParkingMania.Services.GameContent;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Dialog for buying lives, shown for one product id. It also has an ad button, whose visibility
  /// _CheckAdVisibility keeps up to date while the dialog is shown.
  /// </summary>
  public class BuyLifesDialog : Window, IGuiMenu, IBackKeyHandler
  {
    #region events
    public event Action<Window> YesClicked = delegate { };
    public event Action<Window> NoClicked = delegate { };
    #endregion //events

    #region fields
    private ProductId _id;
    private LocalPriceLabel _priceLabel;
    private SlicedButton _adsBtn;
    private SlicedButton _yesButton;
    private SlicedButton _backBtn;
    private SlicedImage _plate;

    private static readonly Vector2 PLATE_SIZE = new Vector2(1500, 700);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(420, 150);
    private const float BKG_ALPHA = 0.6f;
    /// <summary>
    /// The ad zone whose video gives a life.
    /// </summary>
    private const string AD_ZONE = "LifeZone";
    private InAppUIBlocker _blocker = new InAppUIBlocker();
    #endregion //fields

    #region ctor
    /// <summary>
    /// The question over the price of the next life in coins, the buy, the ad and the back
    /// buttons.
    /// </summary>
    public BuyLifesDialog(string name, string question, ProductId id)
      : base(name)
    {
      _id = id;
      _plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, question);
      _priceLabel = new LocalPriceLabel(MenuPresets.Font28, string.Empty);
      _priceLabel.Color = MenuPresets.BankImageColor;
      _plate.AddChild(_priceLabel);
      _yesButton = MenuDialogs.CreateButton(_plate, "buy", BUTTON_SIZE, WindowHAlign.Left);
      _yesButton.Clicked += _ => _YesButtonClicked(_yesButton);
      _adsBtn = MenuDialogs.CreateButton(_plate, "watch_ad_life", BUTTON_SIZE, WindowHAlign.Center);
      _adsBtn.Clicked += _OnAdsButtonClicked;
      _backBtn = MenuDialogs.CreateButton(_plate, "back", BUTTON_SIZE, WindowHAlign.Right);
      _backBtn.Clicked += _ => _NoButtonClicked(_backBtn);
      Shown += _OnShown;
      Hidden += _OnHidden;
    }
    #endregion //ctor

    #region methods
    private void _OnShown(Window window)
    {
      _UpdatePrice();
      _CheckAdVisibility();
      PlatformServices.Fuse.RewardedVideoWatched += _OnRewardedVideoWatched;
      EasyBuy.EasyBuyAccepted += _OnEasyBuyAccepted;
    }

    /// <summary>
    /// The price is the next life's; none is sold once all are bought.
    /// </summary>
    private void _UpdatePrice()
    {
      var store = PMApplication.StoreData;
      _priceLabel.UpdatePrice("" + store.NextLifeCost);
      _priceLabel.PlaceInCenterOfParent();
      _yesButton.IsEnabled = !store.IsAllLifesBought;
    }

    private void _OnHidden(Window window)
    {
      PlatformServices.Fuse.RewardedVideoWatched -= _OnRewardedVideoWatched;
      EasyBuy.EasyBuyAccepted -= _OnEasyBuyAccepted;
      _blocker.Unblock();
    }

    /// <summary>
    /// Rechecked when the dialog is shown.
    /// </summary>
    private void _CheckAdVisibility()
    {
      _adsBtn.IsVisible = PlatformServices.Fuse.IsAdAvailableForZone(AD_ZONE);
    }

    /// <summary>
    /// The life is bought with the coins of the bank; short of them, the player is offered
    /// the coin pack that buys it.
    /// </summary>
    protected void _YesButtonClicked(ButtonBase button)
    {
      var store = PMApplication.StoreData;
      var cost = store.NextLifeCost;
      if (store.IsAllLifesBought)
        return;
      if (store.Coins < cost)
      {
        EasyBuy.RequestBuyClosestMoneyIap(store.Coins, cost);
        return;
      }
      store.Coins -= cost;
      store.Lives++;
      store.LivesBought++;
      PMApplication.GameStats.TotalMoneySpent += cost;
      PMApplication.Save("life");
      PlatformServices.Fuse.RegisterEvent("LifeBought", "Item", _id.ToString(), null);
      var livesBought = new DailyTasksVisitorLivesBought();
      livesBought.Setup(1);
      GCS.DailyTasksService.Visit(livesBought);
      GCS.AchievementService.CheckAchievement(AchievementType.ExtraLifeBought, store.LivesBought);
      _UpdatePrice();
      YesClicked(this);
    }

    protected void _NoButtonClicked(ButtonBase button)
    {
      NoClicked(this);
    }

    /// <summary>
    /// Back answers no.
    /// </summary>
    public bool OnBackKeyPressed()
    {
      _NoButtonClicked(_backBtn);
      return true;
    }
    #endregion //methods

    #region listeners
    /// <summary>
    /// The coin pack accepted, its payment is asked for with the dialog blocked until it ends.
    /// </summary>
    private void _OnEasyBuyAccepted(bool isAccepted, ProductId iapToBuy)
    {
      if (!isAccepted)
        return;
      _blocker.Block();
      PlatformServices.Store.RequestPayment(iapToBuy.ToString());
    }

    private void _OnAdsButtonClicked(Window window)
    {
      PlatformServices.Fuse.DisplayAdForZone(AD_ZONE);
    }

    /// <summary>
    /// The video watched to its end gives the life.
    /// </summary>
    private void _OnRewardedVideoWatched(string zone)
    {
      if (zone != AD_ZONE)
        return;
      PMApplication.StoreData.Lives++;
      PMApplication.Save("life");
      YesClicked(this);
    }
    #endregion //listeners

    #region IGuiMenu implementation
    Window[][] IGuiMenu.GuiMenuItems
    {
      // The ad button is left out of navigation; only yes and back can be reached.
      get { return new Window[][] { new Window[] { _yesButton }, new Window[] { _backBtn } }; }
    }

    Window IGuiMenuBase.GuiMenuItem
    {
      get { return _yesButton; }
    }
    #endregion //IGuiMenu implementation
  }
}
