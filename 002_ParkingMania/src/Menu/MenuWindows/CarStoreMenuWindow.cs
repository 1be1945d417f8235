using System.Linq;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using ParkingMania.Platforms.Profile.Lottery;
using ParkingMania.Windows.GameWindows;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;
using Ixrivan.Engine;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Car shop screen. It keeps flags for whether a car was bought, whether the shop is being left,
  /// and whether the bank was visited, so that the enter and leave logic can react.
  /// </summary>
  public class CarStoreMenuWindow : MenuWindowWithSubstrate
  {
    private ScrollWindow _scroll;
    private TicketButton _ticketButton;
    private bool _isSomethingBought;
    private bool _exitShop;
    private bool _wasInBank;
    private List<CarButton> _carButtons;
    private LotteryWindow _lottery;

    private List<CarStoreImage> _storeImages = new List<CarStoreImage>();
    private BankButton _bankBtn;
    private InAppUIBlocker _blocker = new InAppUIBlocker();
    private const int COLUMNS = 3;

    /// <summary>
    /// The cars, three to a row, and the coins of the player, whose button leads to the bank;
    /// beside it the tickets, whose button opens the lottery while it is available.
    /// </summary>
    public override bool OnLoad()
    {
      base.OnLoad();
      Title = "cars";
      _CreateScroll();
      _bankBtn = new BankButton();
      _bankBtn.Clicked += _BankButtonClicked;
      _upStripe.AddChild(_bankBtn);
      _bankBtn.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
      _ticketButton = new TicketButton();
      _ticketButton.Clicked += _TicketButtonClicked;
      _upStripe.AddChild(_ticketButton);
      _ticketButton.SetPosition(_bankBtn.Width + 2 * MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
      BackMenuButtonClicked += () => _BackButtonClicked(this);
      GCS.CarService.CurrentCarChanged += _OnCurrentCarChanged;
      Shown += _Shown;
      Hidden += _Hidden;
      return true;
    }

    public override void OnUnload()
    {
      GCS.CarService.CurrentCarChanged -= _OnCurrentCarChanged;
      foreach (var button in _carButtons)
        button.Dispose();
      foreach (var image in _storeImages)
        image.Dispose();
      _ticketButton.Dispose();
      base.OnUnload();
    }

    /// <summary>
    /// Back from the bank, the cars show what the coins now buy.
    /// </summary>
    public override void OnEnter()
    {
      _wasInBank = false;
      _OnCurrentCarChanged();
    }

    /// <summary>
    /// A purchase going on no longer blocks the cars left.
    /// </summary>
    public override void OnLeave()
    {
      _blocker.Unblock();
    }

    public override void OnUpdate(GameTime gameTime)
    {
      _bankBtn.Update(gameTime);
      _ticketButton.Update(gameTime.TotalGameTime);
    }

    /// <summary>
    /// While the cars are shown, a car the coins do not buy offers coins, and a car bought in
    /// the store unlocks; the ticket button shows while the lottery is available.
    /// </summary>
    private void _Shown(Window window)
    {
      _ticketButton.IsVisible = _IsLotteryVisible;
      GCS.CarService.NotEnoughCoins += _OnNotEnoughCoins;
      EasyBuy.EasyBuyAccepted += _OnEasyBuyAccepted;
      Store.Instance.PurchaseReceived += _PurchaseReceived;
      Store.Instance.RequestPrices();
    }

    private void _Hidden(Window window)
    {
      GCS.CarService.NotEnoughCoins -= _OnNotEnoughCoins;
      EasyBuy.EasyBuyAccepted -= _OnEasyBuyAccepted;
      Store.Instance.PurchaseReceived -= _PurchaseReceived;
    }

    /// <summary>
    /// The car buttons follow the current car themselves.
    /// </summary>
    private void _OnCurrentCarChanged()
    {
      foreach (var image in _storeImages)
        image._OnCurrentCarChanged();
    }

    /// <summary>
    /// Reads the lottery service each time; the value is not cached.
    /// </summary>
    private bool _IsLotteryVisible
    {
      get
      {
        return GCS.LotteryService.IsLotteryAvailableInCarShop;
      }
    }

    #region listeners

    /// <summary>
    /// The shop is left, with the lottery opened from it.
    /// </summary>
    private void _BackButtonClicked(Window window)
    {
      _exitShop = true;
      if (_lottery != null)
        _lottery.Close();
    }

    private void _BankButtonClicked(Window window)
    {
      _wasInBank = true;
      RaiseNextMenuButtonClicked(new BankMenuWindow());
    }

    /// <summary>
    /// The cars bought with coins have their buttons in the order of their numbers, then come
    /// the cars of the store.
    /// </summary>
    private void _CreateScroll()
    {
      _scroll = new ScrollWindow("CarsScroll");
      _scroll.Size = new Vector2(COLUMNS * CarButton.SIZE.X + (COLUMNS - 1) * MenuPresets.HorizontalScrollOffset,
                                 2 * CarButton.SIZE.Y + MenuPresets.HorizontalScrollOffset);
      _workingArea.AddChild(_scroll);
      _scroll.PlaceInCenterOfParent();
      _carButtons = new List<CarButton>();
      var hAligns = new[] { WindowHAlign.Left, WindowHAlign.Center, WindowHAlign.Right };
      for (var carNum = 1; carNum <= GCS.CarService.CarsNum; carNum++)
        _AddCarIfPossible(carNum, _scroll, 0, hAligns[_scroll.Children.Count() % COLUMNS]);
      foreach (var car in GCS.CarService.Cars.Where(c => c.Type == CarType.InAppCar))
      {
        var image = new CarStoreImage(car);
        _storeImages.Add(image);
        _scroll.AddChild(image);
        image.SetPosition(0, 0, hAligns[(_scroll.Children.Count() - 1) % COLUMNS], WindowVAlign.Top);
        image.Y = (_scroll.Children.Count() - 1) / COLUMNS * (CarButton.SIZE.Y + MenuPresets.HorizontalScrollOffset);
      }
    }

    /// <summary>
    /// Adds a car button only when the given car number is allowed, placed at x with the given
    /// alignment.
    /// </summary>
    private void _AddCarIfPossible(int carNum, Window parent, float x, 
      WindowHAlign hAlign)
    {
      var car = GCS.CarService.Cars.Find(c => c.CarNum == carNum && c.Type == CarType.LocalMoneyCar);
      if (car == null)
        return;
      var button = new CarButton(car);
      button.BuyCarButtonClicked += _OnBuyCarButtonClicked;
      _carButtons.Add(button);
      var y = parent.Children.Count() / COLUMNS * (CarButton.SIZE.Y + MenuPresets.HorizontalScrollOffset);
      parent.AddChild(button);
      button.SetPosition(x, y, hAlign, WindowVAlign.Top);
    }

    /// <summary>
    /// A car the coins buy is bought and chosen.
    /// </summary>
    private void _OnBuyCarButtonClicked(Window window)
    {
      var car = ((CarButton)window).Car;
      if (!GCS.CarService.BuyCar(car))
        return;
      _isSomethingBought = true;
      GCS.CarService.CurrentCar = car;
      PMApplication.Save("car");
    }

    /// <summary>
    /// The lottery opens over the shop.
    /// </summary>
    private void _TicketButtonClicked(Window window)
    {
      _lottery = new LotteryWindow();
      _lottery.WindowClosed += _OnLotteryClosed;
      LayoutManager.Instance.AddWindow(_lottery);
    }

    private void _OnLotteryClosed(Window window)
    {
      _lottery.WindowClosed -= _OnLotteryClosed;
      _lottery = null;
    }

    /// <summary>
    /// The player is offered the coin pack that buys the car.
    /// </summary>
    private void _OnNotEnoughCoins(int price)
    {
      EasyBuy.RequestBuyClosestMoneyIap(PMApplication.StoreData.Coins, price);
    }

    /// <summary>
    /// The pack accepted, its payment is asked for with the cars blocked until it ends.
    /// </summary>
    private void _OnEasyBuyAccepted(bool isAccepted, ProductId iapToBuy)
    {
      if (!isAccepted)
        return;
      _blocker.Block();
      PlatformServices.Store.RequestPayment(iapToBuy.ToString());
    }

    /// <summary>
    /// A car of the store bought is chosen.
    /// </summary>
    private void _PurchaseReceived(Services.Store.ProductId id)
    {
      var car = GCS.CarService.Cars.Find(c => c.Type == CarType.InAppCar && c.StoreId == id);
      if (car == null)
        return;
      _isSomethingBought = true;
      GCS.CarService.SetCurrentCarById(car.Id);
      PMApplication.Save("car");
    }
    #endregion //listeners
    
    /// <summary>
    /// Returns null, so this menu offers no item navigation.
    /// </summary>
    public override Window[][] GuiMenuItems
    {
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
  }
}
