/*
 * Makes a window holding a coloured rectangle the size of one tile image, with that image, set to
 * repeat, as the rectangle's child.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class TileWindow : Window
    {
        public TileWindow(string tileName, string name = "")
        {
            var tile = new Image(tileName);
            tile.Repeat = true;

            RectangleColored rc = new RectangleColored(tile.Width, tile.Height);
            rc.Children.Add(tile);

            AddElement(rc);
        }
    }
    //================================================================================
}
