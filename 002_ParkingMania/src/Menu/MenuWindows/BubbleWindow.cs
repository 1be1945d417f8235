/*
 * A window named "BubbleWindow" that holds a label field and has a SetText method taking the text
 * to show.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
  public class BubbleWindow : Ixrivan.Engine.Gui.Window
  {
    private Label _text;

    public BubbleWindow(string text, int size)
      : base("BubbleWindow")
    {
    }

    public void SetText(string text)
    {
    }
  }
}
