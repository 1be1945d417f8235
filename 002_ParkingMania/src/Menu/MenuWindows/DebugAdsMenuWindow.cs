using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Debug window for switching between no ads and more ads; _UpdateButtons shows which state is
  /// active.
  /// </summary>
  public class DebugAdsMenuWindow : ClosableModalWindow
  {
    private SlicedButton _noAdsBtn;
    private SlicedButton _moreAdsBtn;
    private SlicedButton _testTorralioAdsBtn;

    private void _OnNoAdsBtnClicked(Window window)
    {
    }

    private void _OnMoreAdsBtnClicked(Window window)
    {
    }

    private void _OnTestTorralioAdsBtnClicked(Window window)
    {
    }

    private void _UpdateButtons()
    {
    }
  }
}
