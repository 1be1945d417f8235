using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Base class for modal windows that report closing through WindowClosed. The single-argument
  /// constructor uses a background alpha of 0.
  /// </summary>
  public abstract class ClosableModalWindow : Window
  {
    public event Action<ClosableModalWindow> WindowClosed = delegate { };

    public ClosableModalWindow()
      : this(null)
    {
      Name = GetType().Name;
    }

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

    /// <summary>
    /// The window covers the menu space; its background darkens the menu below by bkgAlpha and
    /// takes the touches that miss the window's content.
    /// </summary>
    private void Init(float bkgAlpha)
    {
      Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
      IsHandlingInput = true;
      var bkg = new UiRectangle("bkg");
      bkg.Color = Color.Black;
      bkg.Alpha = bkgAlpha;
      bkg.Size = Size;
      AddChild(bkg);
    }

    /// <summary>
    /// Takes the window off the screen and raises WindowClosed.
    /// </summary>
    public void Close()
    {
      RaiseWindowClosed(this);
    }

    /// <summary>
    /// Back closes the window.
    /// </summary>
    public virtual bool OnBackKeyPressed()
    {
      Close();
      return true;
    }

    /// <summary>
    /// Subclasses call this to raise WindowClosed; it also handles a close button's Clicked. The
    /// window leaves the screen, and a window already closed raises nothing.
    /// </summary>
    protected void RaiseWindowClosed(Window window)
    {
      var root = Parent as RootWindow;
      if (root == null)
        return;
      Hide();
      root.RemoveModalWindow(this);
      WindowClosed(this);
    }
  }
}
