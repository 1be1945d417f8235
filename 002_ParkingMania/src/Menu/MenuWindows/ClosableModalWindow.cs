using System;
using Ixrivan.Engine.Gui;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Base class for modal windows that report closing through WindowClosed. The single-argument
  /// constructor uses a background alpha of 0.
  /// </summary>
  public abstract class ClosableModalWindow : Window
  {
    public event Action<ClosableModalWindow> WindowClosed = delegate { };

    public ClosableModalWindow(string name)
      : base(name)
    {
      Init(0);
    }

    public ClosableModalWindow(string name, float bkgAlpha)
      : base(name)
    {
      Init(bkgAlpha);
    }

    private void Init(float bkgAlpha)
    {
    }

    /// <summary>
    /// Subclasses call this to raise WindowClosed.
    /// </summary>
    protected void RaiseWindowClosed(Window window)
    {
    }
  }
}
