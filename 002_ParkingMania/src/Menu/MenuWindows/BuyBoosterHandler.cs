/*
 * Runs the flow for getting a sticker booster. A booster the player already owns opens at once;
 * otherwise a reused modal dialog asks whether to buy it for tickets, and Yes buys it through the
 * sticker book service. Any booster that comes back is shown in an OpenBoosterWindow, and closing
 * that window raises BoosterBought with the type. If the service reports too few tickets, a
 * NotEnoughTicketsWindow shows the shortfall and, once it closes, the ad-for-ticket handler is
 * run. Subscribe and Unsubscribe attach and detach the shortage and ad listeners; Dispose does
 * both detachments and unhooks the dialog.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  public class BuyBoosterHandler : IDisposable
  {
    #region events
    /// <summary>
    /// Raised with the recorded type when a booster's window closes; the empty default delegate
    /// keeps it from being null.
    /// </summary>
    public event Action<BoosterType> BoosterBought = delegate { };
    #endregion //events

    #region fields
    private BuyBoosterDialog _dialog;
    private NotEnoughTicketsWindow _infoWindow;
    /// <summary>
    /// The type given to the latest Handle call; the dialog's Yes buys this type.
    /// </summary>
    private BoosterType _boosterToPurchase;
    private OpenBoosterWindow _openBoosterWindow;
    /// <summary>
    /// Recorded when a booster window is shown, then read when that window closes to raise
    /// BoosterBought.
    /// </summary>
    private BoosterType _boosterBought;
    private WatchAdForTicketHandler _watchAdHandler;
    private bool _isForStickerShop = false;
    #endregion //fields

    #region ctor
    public BuyBoosterHandler(bool isForStickerShop, Vector2 ticketButtonPos)
    {
      _isForStickerShop = isForStickerShop;
      _dialog = new BuyBoosterDialog(isForStickerShop);
      _dialog.YesClicked += _OnDialogYesClicked;
      _dialog.NoClicked += _OnDialogNoClicked;
      // The ad handler is told where the ticket button sits.
      _watchAdHandler = new WatchAdForTicketHandler(ticketButtonPos);
    }
    #endregion //ctor

    #region methods
    /// <summary>
    /// A booster the player owns opens at once; one to buy is asked about first.
    /// </summary>
    public void Handle(BoosterType type)
    {
      _boosterToPurchase = type;
      // Any count above zero skips the purchase dialog.
      if (GCS.CarService.BoosterService.GetCount(type) > 0)
      {
        _OpenBooster(() => GCS.StickerBookService.OpenBooster(type));
        return;
      }
      _dialog.Setup(type);
      // The same dialog instance is reused for every call, and Setup rewrites its question for
      // each type.
      LayoutManager.Instance.AddWindow(_dialog);
    }

    /// <summary>
    /// The window listens before the booster opens; a booster not had leaves no window.
    /// </summary>
    private void _OpenBooster(Func<Booster> open)
    {
      _openBoosterWindow = new OpenBoosterWindow();
      _openBoosterWindow.Subscribe();
      var booster = open();
      // A null booster from either service call leads to disposing the unused window and showing
      // nothing.
      if (booster == null)
      {
        _openBoosterWindow.Dispose();
        _openBoosterWindow = null;
        return;
      }
      _openBoosterWindow.Setup(booster);
      _openBoosterWindow.WindowClosed += _OnBoosterWindowClosed;
      LayoutManager.Instance.AddWindow(_openBoosterWindow);
      // The owned path and the bought path both record _boosterToPurchase, so it must still hold
      // the type given to Handle.
      _OnBoosterBought(_boosterToPurchase);
    }

    public void Subscribe()
    {
      // Pair this with Unsubscribe, because each += on the service event adds one more handler.
      GCS.StickerBookService.NotEnoughTickets += _OnNotEnoughTickets;
      _watchAdHandler.Subscribe();
    }

    public void Unsubscribe()
    {
      GCS.StickerBookService.NotEnoughTickets -= _OnNotEnoughTickets;
      _watchAdHandler.Unsubscribe();
    }

    /// <summary>
    /// Tickets are offered for an ad, or to buy.
    /// </summary>
    public void OfferTickets()
    {
      _watchAdHandler.Handle();
    }

    private void _OnBoosterBought(BoosterType type)
    {
      _boosterBought = type;
    }

    /// <summary>
    /// The booster is opened once its window closes.
    /// </summary>
    private void _OnBoosterWindowClosed(Window window)
    {
      // The window is detached and disposed before BoosterBought fires, so listeners run with no
      // booster window held.
      _openBoosterWindow.WindowClosed -= _OnBoosterWindowClosed;
      _openBoosterWindow.Dispose();
      _openBoosterWindow = null;
      BoosterBought(_boosterBought);
    }

    private void _OnNotEnoughTickets(int ticketsNum)
    {
      _infoWindow = new NotEnoughTicketsWindow();
      // Shows the shortfall as tickets needed minus tickets held; for example, 10 needed with 4
      // held shows 6.
      _infoWindow.Setup(ticketsNum - PMApplication.StoreData.Tickets, NotEnoughThingToBuyType.StickerPack);
      _infoWindow.WindowClosed += _OnInfoWindowClosed;
      LayoutManager.Instance.AddWindow(_infoWindow);
    }

    /// <summary>
    /// Told that the tickets are too few, the player is offered tickets.
    /// </summary>
    private void _OnInfoWindowClosed(Window window)
    {
      _infoWindow.WindowClosed -= _OnInfoWindowClosed;
      // The reference is cleared before tickets are offered, so a later shortage builds a fresh
      // window.
      _infoWindow = null;
      OfferTickets();
    }

    /// <summary>
    /// The booster is paid in tickets; without enough the service tells NotEnoughTickets.
    /// </summary>
    private void _OnDialogYesClicked(Window window)
    {
      // The modal is removed first; the purchase then runs with the type recorded by Handle.
      GE.UiSystem.HideModal(_dialog);
      _OpenBooster(() => GCS.StickerBookService.BuyBooster(_boosterToPurchase));
    }

    private void _OnDialogNoClicked(Window window)
    {
      GE.UiSystem.HideModal(_dialog);
    }

    /// <summary>
    /// Detaches the service listeners through Unsubscribe, disposes the ad handler and unhooks the
    /// dialog's buttons.
    /// </summary>
    public void Dispose()
    {
      Unsubscribe();
      _watchAdHandler.Dispose();
      _dialog.YesClicked -= _OnDialogYesClicked;
      _dialog.NoClicked -= _OnDialogNoClicked;
    }
    #endregion //methods

    #region private classes
    /// <summary>
    /// A full-screen modal: a translucent black backdrop, a centred plate with a multiline
    /// question, and Yes and No buttons in the plate's lower corners. It only raises events, and
    /// the handler decides what they do.
    /// </summary>
    private class BuyBoosterDialog : Window, IGuiMenu, IBackKeyHandler
    {
      #region events
      public event Action<Window> YesClicked = delegate { };
      public event Action<Window> NoClicked = delegate { };
      #endregion //events

      #region fields
      private LocalPriceLabel _priceLabel;
      private SlicedButton _yesButton;
      private SlicedButton _noButton;
      private SlicedImage _plate;
      private Label _questionLabel;
      private bool _isForStickerShop;
      #endregion //fields

      #region ctor
      public BuyBoosterDialog(bool isForStickerShop)
        : base("Buy Booster Dialog")
      {
        _isForStickerShop = isForStickerShop;
        Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
        IsHandlingInput = true;
        var bkg = new UiRectangle("bkg");
        bkg.Color = Color.Black;
        bkg.Alpha = BKG_ALPHA;
        bkg.Size = Size;
        AddChild(bkg);
        _plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
        _plate.Size = PLATE_SIZE;
        AddChild(_plate);
        _plate.PlaceInCenterOfParent();
        _questionLabel = new Label(MenuPresets.Font28, string.Empty);
        _questionLabel.IsMultiline = true;
        _questionLabel.NormalTextColor = Color.White;
        _plate.AddChild(_questionLabel);
        _yesButton = _CreateButton("yes_capital", MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, WindowHAlign.Left);
        // The lambda ignores the sender it gets and passes the button itself.
        _yesButton.Clicked += _ => _YesButtonClicked(_yesButton);
        _noButton = _CreateButton("no", MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor, WindowHAlign.Right);
        _noButton.Clicked += _ => _NoButtonClicked(_noButton);
      }

      private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 620);
      private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
      private const float BKG_ALPHA = 0.6f;

      private SlicedButton _CreateButton(string text, Color normalColor, Color pressedColor, WindowHAlign hAlign)
      {
        var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
        button.HorizontalAlignment = HorizontalAlignment.Center;
        button.VerticalAlignment = VerticalAlignment.Center;
        button.NormalTextColor = Color.White;
        _plate.AddChild(button);
        button.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, hAlign, WindowVAlign.Bottom);
        return button;
      }
      #endregion //ctor

      #region methods
      /// <summary>
      /// Asks whether to buy the booster of the type for its price in tickets.
      /// </summary>
      public void Setup(BoosterType type)
      {
        _questionLabel.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
        // The localised question is a format string: {0} takes the localised name under "booster_"
        // plus the type, and {1} takes the price from the sticker book's booster info.
        _questionLabel.Text = string.Format(LocalizationService.GetText("buy_booster_question"), LocalizationService.GetText("booster_" + type),
                                            GCS.StickerBookService.GetBoosterInfo(type).Price);
        _questionLabel.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
      }

      protected void _YesButtonClicked(ButtonBase button)
      {
        YesClicked(this);
      }

      protected void _NoButtonClicked(ButtonBase button)
      {
        NoClicked(this);
      }

      /// <summary>
      /// Back counts as No and is reported as handled.
      /// </summary>
      public bool OnBackKeyPressed()
      {
        NoClicked(this);
        return true;
      }
      #endregion //methods

      #region IGuiMenu implementation
      /// <summary>
      /// Two rows, Yes above No, for menu navigation; Yes is the default item.
      /// </summary>
      Window[][] IGuiMenu.GuiMenuItems
      {
        get { return new Window[][] { new Window[] { _yesButton }, new Window[] { _noButton } }; }
      }

      Window IGuiMenuBase.GuiMenuItem
      {
        get { return _yesButton; }
      }
      #endregion //IGuiMenu implementation
    }
    #endregion //private classes
  }
}
