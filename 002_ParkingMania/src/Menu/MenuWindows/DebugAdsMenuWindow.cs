using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Debug window for switching between no ads and more ads; _UpdateButtons shows which state is
  /// active.
  /// </summary>
  public class DebugAdsMenuWindow : ClosableModalWindow, IBackKeyHandler
  {
    private SlicedButton _noAdsBtn;
    private SlicedButton _moreAdsBtn;
    private SlicedButton _testTorralioAdsBtn;

    /// <summary>
    /// The zone of the in-house ad shown by its test.
    /// </summary>
    private const string TEST_ZONE = "zone_debug";

    private InAppUIBlocker _blocker = new InAppUIBlocker();

    public DebugAdsMenuWindow()
      : base("DebugAdsMenuWindow", DebugMenuWindow.WINDOW_BKG_ALPHA)
    {
      DebugMenuWindow.AddTitle(this, "Ads");
      _noAdsBtn = DebugMenuWindow.AddButton(this, "No ads", 1);
      _noAdsBtn.Clicked += _OnNoAdsBtnClicked;
      _moreAdsBtn = DebugMenuWindow.AddButton(this, "More ads", 2);
      _moreAdsBtn.Clicked += _OnMoreAdsBtnClicked;
      _testTorralioAdsBtn = DebugMenuWindow.AddButton(this, "Test Torralio ads", 3);
      _testTorralioAdsBtn.Clicked += _OnTestTorralioAdsBtnClicked;
      DebugMenuWindow.AddButton(this, "back", 4).Clicked += RaiseWindowClosed;
      Store.Instance.PurchaseReceived += _OnPurchaseReceived;
      WindowClosed += _ => Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
      _UpdateButtons();
    }

    /// <summary>
    /// No ads is bought through the store, as in the store's menu.
    /// </summary>
    private void _OnNoAdsBtnClicked(Window window)
    {
      _blocker.Block();
      PlatformServices.Store.RequestPayment(ProductId.AdsRemoval.ToString());
    }

    private void _OnPurchaseReceived(ProductId id)
    {
      _UpdateButtons();
    }

    private void _OnMoreAdsBtnClicked(Window window)
    {
      PMApplication.StoreData.RemoveAdsBought = false;
      _UpdateButtons();
    }

    /// <summary>
    /// Shows the in-house ad of the test zone once it is cached, else asks for it.
    /// </summary>
    private void _OnTestTorralioAdsBtnClicked(Window window)
    {
      var ads = PlatformServices.AdService;
      if (ads.IsAdCached(TEST_ZONE))
        ads.ShowAd(TEST_ZONE);
      else
        ads.CacheAd(TEST_ZONE);
    }

    /// <summary>
    /// The button of the state in force is disabled.
    /// </summary>
    private void _UpdateButtons()
    {
      _noAdsBtn.IsEnabled = !PMApplication.StoreData.RemoveAdsBought;
      _moreAdsBtn.IsEnabled = PMApplication.StoreData.RemoveAdsBought;
    }
  }
}
