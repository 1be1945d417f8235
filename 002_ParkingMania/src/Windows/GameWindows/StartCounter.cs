using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Utilities;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Platforms.IoC;
using ParkingMania.Platforms.Profile;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using System.Collections.Generic;

namespace ParkingMania.Windows.GameWindows
{
  public class StartCounter : ClosableModalWindow
  {
    /// <summary>
    /// Count images kept as a stack, so they are shown in the reverse of the order they are pushed.
    /// </summary>
    private Stack<Image> _countItems;
    private FadeTo _fade1;
    private ScaleTo _scale1;
    private FadeTo _fade2;
    private ScaleTo _scale2;

    private void _CreateCountItem(string imageName)
    {
    }

    private void _OnShown(Window window)
    {
    }

    private void _NextCountItem()
    {
    }

    private void _SecondSection()
    {
    }

    private void _LastSection(Image img)
    {
    }

    /// <summary>
    /// Closes the counter from outside, without waiting for the count to finish.
    /// </summary>
    public void ForceClose()
    {
    }
  }
}
