/*
 * Builds a one-shot result dialog from a LevelCompleteInfo: a centred plate, lines made from
 * localized format strings, and an OK button whose click raises the window's closed event. Unless
 * the level's result is Success, only the title line appears. On success, the stars, awards, fines
 * and net total follow. The button is also offered through IGuiMenu as the only item of a
 * one-by-one grid.
 */
using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.States.Game;

namespace ParkingMania.Windows.GameWindows
{
    /// <summary>
    /// The end of a level: how it ended, the stars, and for a level completed the awards less the
    /// fines. OK (or Back) closes it.
    /// </summary>
    public class LevelCompleteWindow : ClosableModalWindow, IGuiMenu
    {
        private static readonly Vector2 PLATE_SIZE = new Vector2(1100, 1000);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 150);
        private readonly SlicedButton _okButton;

        /// <summary>
        /// titleKey tells how the level ended.
        /// </summary>
        public LevelCompleteWindow(LevelCompleteInfo info, string titleKey)
            : base("LevelCompleteWindow", 0.6f)
        {
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var lines = new List<string> { LocalizationService.GetText(titleKey) };
            if (info.LevelModel.Result == LevelResult.Success)
            {
                // Stars are drawn as asterisks, so 3 gives "***", with the medal text after a
                // space when IsMedal is set.
                lines.Add(new string('*', info.StarsCount) + (info.IsMedal ? " " + LocalizationService.GetText("medal") : string.Empty));
                lines.Add(string.Format(LocalizationService.GetText("award_coins"), info.CoinsCollected, info.AwardCoins));
                lines.Add(string.Format(LocalizationService.GetText("award_objectives"), info.AwardObjectives));
                if (info.AwardLOTD > 0)
                    lines.Add(string.Format(LocalizationService.GetText("award_lotd"), info.AwardLOTD));
                // The first argument sums the three fine kinds from the info. The second is
                // FineTotal as given, and is not recomputed here.
                lines.Add(string.Format(LocalizationService.GetText("fines_total"), info.FineRedLight + info.FineCarDamage + info.FineTrafficDamage, info.FineTotal));
                // The net figure can go below zero. For example, AwardTotal 500 with FineTotal 120
                // shows 380.
                lines.Add(string.Format(LocalizationService.GetText("award_total"), info.AwardTotal - info.FineTotal));
            }

            MenuDialogs.AddLines(plate, lines);

            _okButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "Ok", MenuPresets.Font28);
            _okButton.HorizontalAlignment = HorizontalAlignment.Center;
            _okButton.VerticalAlignment = VerticalAlignment.Center;
            _okButton.NormalTextColor = Color.White;
            _okButton.Clicked += RaiseWindowClosed;
            plate.AddChild(_okButton);
            _okButton.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
        }

        public Window[][] GuiMenuItems
        {
            // Builds a new array on every read.
            get { return new[] { new Window[] { _okButton } }; }
        }

        public Window GuiMenuItem
        {
            get { return _okButton; }
        }
    }
}
