/*
 * A debug modal titled "Developer" with a single back button in slot 1 that closes it; Dispose and
 * the session-state handler have empty bodies.
 */
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui.Element;
using System;

namespace ParkingMania.Menu.MenuWindows
{
#region class DebugDeveloperMenu
  public class DebugDeveloperMenuWindow : ClosableModalWindow, IDisposable, IBackKeyHandler
  {
    public DebugDeveloperMenuWindow()
      : base("DebugDeveloperMenuWindow", DebugMenuWindow.WINDOW_BKG_ALPHA)
    {
      DebugMenuWindow.AddTitle(this, "Developer");
      // RaiseWindowClosed accepts the clicked button as its argument and closes this window
      // whatever sender it is given.
      DebugMenuWindow.AddButton(this, "back", 1).Clicked += RaiseWindowClosed;
    }

    public void Dispose()
    {
    }

    #region logic
    private void _OnFacebookSessionStateChanged()
    {
    }
    #endregion
  }
#endregion
}
