/*
 * Rebuilds its content on each OpenLevelPack call: the old children are cleared, then a centred
 * plate gets lines for the pack number, the time and each objective. The time and objectives come
 * from the level currently held by LevelService, not from the pack, so that level must be loaded
 * before the call.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Parts;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Windows.GameWindows
{
    /// <summary>
    /// What a level asks before it starts: its number, its time, and its objectives with the money
    /// each pays.
    /// </summary>
    public class LevelPackStartWindow : Window
    {
        private static readonly Vector2 PLATE_SIZE = new Vector2(1200, 760);

        public LevelPackStartWindow()
            : base("LevelPackStartWindow")
        {
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
        }

        public void OpenLevelPack(LevelPack pack)
        {
            // Without this, repeated calls would stack one plate over another.
            ClearChildren();
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var levelData = LevelService.Instance.LevelModel.LevelData;
            var lines = new System.Collections.Generic.List<string>
            {
                string.Format(LocalizationService.GetText("level_n"), pack.Num),
                string.Format(LocalizationService.GetText("level_time"), levelData.Time),
                LocalizationService.GetText("park_the_car")
            };
            // Each objective's Text is used as a localization key. With no objectives, only the
            // fixed lines remain.
            foreach (var objective in levelData.Objectives)
                lines.Add(string.Format(LocalizationService.GetText("objective_money"), LocalizationService.GetText(objective.Text), objective.Money));
            lines.Add(LocalizationService.GetText("tap_to_continue"));

            MenuDialogs.AddLines(plate, lines);
        }
    }
}
