using Ixrivan.Engine.Gui;
using System;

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

    public MagGlassHandler()
    {
    }


    public void Handle()
    {
    }

    #region listeners
    private void _DialogYesClicked(Window window)
    {
    }

    private void _DialogNoClicked(Window window)
    {
    }
    #endregion //listeners

    #region members
    public void Dispose()
    {
    }
    #endregion //members
  }
}
