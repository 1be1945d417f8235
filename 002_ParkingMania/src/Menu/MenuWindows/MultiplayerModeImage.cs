/*
 * Shows one multiplayer mode as a tile: its picture, name, enter fee and reward, stacked downward
 * by _AddLabel, which returns each label's bottom as the next start. A button the tile's full size
 * is added last; a tap on it raises the public Clicked delegate with the tile.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Multiplayer;

namespace ParkingMania.Menu.MenuWindows
{
    internal class MultiplayerModeImage : SlicedImage
    {
        public static readonly Vector2 SIZE = new Vector2(560, 760);
        private static readonly Vector2 PICTURE_SIZE = new Vector2(400, 300);

        /// <summary>
        /// A tile of the mode: its picture, name, enter fee and reward; a tap on it raises
        /// Clicked.
        /// </summary>
        public MultiplayerModeImage(MultiplayerMode mode)
            : base(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor, mode.Name)
        {
            Size = SIZE;
            Mode = mode;
            var picture = new Image(mode.PictureName);
            picture.FixedSize = PICTURE_SIZE;
            AddChild(picture);
            picture.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            var y = _AddLabel(mode.Name, MenuPresets.Font28, picture.Bottom);
            // The "mp_enter_fee" and "mp_reward" texts are format strings that receive the fee and
            // the reward count.
            y = _AddLabel(string.Format(LocalizationService.GetText("mp_enter_fee"), mode.EnterFee), MenuPresets.Font25, y);
            _AddLabel(string.Format(LocalizationService.GetText("mp_reward"), mode.RewardNum), MenuPresets.Font25, y);
            var button = new Button(Size, Vector2.Zero, "Play" + mode.Name);
            button.Clicked += _ => Clicked(this);
            AddChild(button);
        }

        public MultiplayerMode Mode { get; private set; }
        /// <summary>
        /// A public field, not an event, so anyone holding the tile can replace the delegate as
        /// well as add to it.
        /// </summary>
        public Action<Window> Clicked = delegate { };

        private float _AddLabel(string text, string font, float y)
        {
            var label = new Label(font, text);
            label.NormalTextColor = Color.White;
            AddChild(label);
            // Each label starts two sliced-button offsets below the y it is given.
            label.SetPosition(0, y + MenuPresets.SlicedButtonOffset * 2, WindowHAlign.Center, WindowVAlign.Top);
            return label.Bottom;
        }
    }
}
