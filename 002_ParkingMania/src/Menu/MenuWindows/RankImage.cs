/*
 * Shows the player's current rank on a plate: its picture on the left and its name on the right,
 * both read from the rank service. _Init builds the empty children, and Refresh fills them;
 * Refresh can be called again to redraw after the rank changes.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class RankImage : Window
    {
        private static readonly Vector2 SIZE = new Vector2(640, 140);
        private static readonly Vector2 PICTURE_SIZE = new Vector2(100, 100);

        public RankImage()
            : base()
        {
            _Init();
            Refresh();
        }

        public void Refresh()
        {
            var rank = GCS.RankService.CurrentRank;
            // The picture comes from RankAdvancedWindow's helper and is forced to 100 by 100.
            _picture.Picture = RankAdvancedWindow.ConstructRankImage(rank);
            _picture.FixedSize = PICTURE_SIZE;
            _picture.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
            _name.Text = rank.Name;
            // The name is placed again after its text changes, since its width changed.
            _name.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
        }

        //================================================================================
        /// <summary>
        /// The rank's picture and name on a plate.
        /// </summary>
        private void _Init()
        {
            Size = SIZE;
            // The background is added first, so the picture and name are added over it.
            AddChild(new SlicedImage(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.RankImageColor));
            _picture = new Image();
            AddChild(_picture);
            _name = new Label(MenuPresets.Font25, string.Empty);
            _name.NormalTextColor = Color.White;
            AddChild(_name);
        }
        //================================================================================

        private Image _picture;
        private Label _name;
    }
}
