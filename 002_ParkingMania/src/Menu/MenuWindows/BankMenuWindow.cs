/*
 * Builds the bank menu: a horizontal scroll of coin-pack tiles and a ticket-pack tile, with the
 * coins and tickets buttons in the top stripe. Each tile is tagged with its ProductId. Prices the
 * store reports are cached in _prices, and every tile is then refreshed with its price and coin
 * amount. Showing the window asks for prices and subscribes the ad handler; hiding unsubscribes
 * it. A tile's buy button blocks the UI and requests payment by the tag's string, and Dispose
 * detaches the store listener that OnLoad attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Store;
using Ixrivan.Engine.Gui;
using ParkingMania.Services.GameContent;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  public class BankMenuWindow : MenuWindowWithSubstrate, IDisposable
  {
    List<BankCoinpackImage> _bankBuyButtons;
    BankButton _bankBtn;
    bool _isFree500k = false;
    const int FreePackIndex = 2;
    ScrollWindow _scroll;
    private BankCoinpackImage _ticketpackImage;
    private TicketButton _ticketButton;
    private WatchAdForTicketHandler _watchAdHandler;

    /// <summary>
    /// Blocked when a pack's payment is requested; OnUnload unblocks it.
    /// </summary>
    private InAppUIBlocker _blocker = new InAppUIBlocker();

    /// <summary>
    /// The prices the store told, by product.
    /// </summary>
    private Dictionary<ProductId, string> _prices = new Dictionary<ProductId, string>();
    
    public void Dispose()
    {
      Store.Instance.ProductInfoReceived -= _ProductInfoReceived;
    }

    /// <summary>
    /// The coin packs of the bank's four slots and the ticket pack in a row, and the coins of
    /// the player in the top stripe, beside the tickets, whose button offers tickets for an ad.
    /// </summary>
    public override bool OnLoad()
    {
      base.OnLoad();
      Title = "bank";
      _scroll = new ScrollWindow("BankScroll");
      _workingArea.AddChild(_scroll);
      // One tile per coin-pack id, in the store data's order; the id at index i gets image
      // coinpack(i+1), so the first uses ui/coinpack1.png.
      _bankBuyButtons = PMApplication.StoreData.CoinpackInAppsIds.Select((id, i) => _CreatePack(id, "ui/coinpack" + (i + 1) + ".png")).ToList();
      _ticketpackImage = _CreatePack(ProductId.TicketPack, "ui/ticketpack.png");
      // The ticket pack is the last child, so its Right edge is the width of the whole row; the
      // height is one tile.
      _scroll.Size = new Vector2(_scroll.Children.Last().Right, BankCoinpackImage.SIZE.Y);
      _scroll.PlaceInCenterOfParent();

      _bankBtn = new BankButton();
      // This button only shows the coin balance and takes no input.
      _bankBtn.IsHandlingInput = false;
      _upStripe.AddChild(_bankBtn);
      _bankBtn.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
      _ticketButton = new TicketButton();
      _upStripe.AddChild(_ticketButton);
      // Offset from the right edge by the bank button's width plus a gap on each side, which puts
      // it just left of the bank button.
      _ticketButton.SetPosition(_bankBtn.Width + 2 * MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
      // The ad handler is given the ticket button's position.
      _watchAdHandler = new WatchAdForTicketHandler(_ticketButton.Position);
      _ticketButton.Clicked += _ => _watchAdHandler.Handle();

      Store.Instance.ProductInfoReceived += _ProductInfoReceived;
      Shown += _OnShown;
      Hidden += _OnHidden;
      // Fills the tiles at once; a pack with no reported price yet gets null until
      // ProductInfoReceived fires.
      _UpdatePrices();
      return true;
    }

    private BankCoinpackImage _CreatePack(ProductId id, string imageName)
    {
      var pack = new BankCoinpackImage(imageName);
      pack.Tag = id;
      pack.BuyButtonClicked += _OnMoneyPackClicked;
      // Slot n (the number of children already in the scroll) sits at n × (tile width + scroll
      // gap), so the order of calls decides the position.
      pack.Position = new Vector2(_scroll.Children.Count() * (BankCoinpackImage.SIZE.X + MenuPresets.HorizontalScrollOffset), 0);
      _scroll.AddChild(pack);
      return pack;
    }

    public override void OnUnload()
    {
      _blocker.Unblock();
      // Runs the hide path so the ad handler is unsubscribed before it is disposed.
      _OnHidden(this);
      _watchAdHandler.Dispose();
      _ticketButton.Dispose();
      base.OnUnload();
    }

    /// <summary>
    /// The prices are asked for each time the bank is shown.
    /// </summary>
    private void _OnShown(Window window)
    {
      Store.Instance.RequestPrices();
      _watchAdHandler.Subscribe();
    }

    private void _OnHidden(Window window)
    {
      _watchAdHandler.Unsubscribe();
    }

    public override void OnUpdate(GameTime gameTime)
    {
      _bankBtn.Update(gameTime);
      // The ticket button is updated with total game time, not the frame's elapsed time.
      _ticketButton.Update(gameTime.TotalGameTime);
    }

    /// <summary>
    /// The payment of the pack is asked for with the bank blocked until it ends.
    /// </summary>
    private void _OnMoneyPackClicked(Window button)
    {
      _blocker.Block();
      // The tag holds the ProductId, so its string is the product identifier sent to the platform
      // store.
      PlatformServices.Store.RequestPayment(button.Tag.ToString());
    }

    private void _ProductInfoReceived(ProductInfo info)
    {
      // A later price for the same product overwrites the earlier one.
      _prices[info.ProductId] = info.FormattedPriceString;
      _UpdatePrices();
    }

    private void _UpdatePrices()
    {
      foreach (var pack in _bankBuyButtons)
        pack.UpdateData(_PriceOf(pack), CoinPackMoney.GetMoney((ProductId)pack.Tag));
      _ticketpackImage.UpdateData(_PriceOf(_ticketpackImage), CoinPackMoney.TicketPackTickets);
    }

    private string _PriceOf(BankCoinpackImage pack)
    {
      string price;
      // Null when no price for the pack's product has arrived yet.
      return _prices.TryGetValue((ProductId)pack.Tag, out price) ? price : null;
    }

    public override Window[][] GuiMenuItems
    {
      // Null, as this window offers no grid of navigable items.
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
  }
}
