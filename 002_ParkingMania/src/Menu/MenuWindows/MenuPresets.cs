/*
 * Holds the shared look of the menus: colour pairs for buttons in their normal and pressed states,
 * tints for images and plates, spacing in pixels, the sliced button image and font asset names.
 * Every field is static readonly, so all windows read the same values and none can reassign them
 * at run time.
 */
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace ParkingMania.Menu.MenuWindows
{
	internal static class MenuPresets
	{
		/// <summary>
		/// Colours with three components are opaque; those with four give alpha as an int from 0 to
		/// 255.
		/// </summary>
		public static readonly Color BlueButtonNormalColor = new Color(77, 79, 80);
		public static readonly Color BlueButtonPressedColor = new Color(64, 82, 86);
		
		public static readonly Color GreenButtonNormalColor = new Color(52, 72, 72);
		public static readonly Color GreenButtonPressedColor = new Color(32, 45, 46);
		
		/// <summary>
		/// Alpha 160 of 255 makes this colour about 63 percent opaque.
		/// </summary>
		public static readonly Color CreditsButtonNormalColor = new Color(1, 255, 255, 160);
		public static readonly Color CreditsButtonPressedColor = new Color(203, 249, 111, 215);
		
		public static readonly Color RadioButtonNormalColor = new Color (0, 255, 240);
		public static readonly Color RadioButtonPressedColor = new Color (203, 249, 111);
		public static readonly Color RadioButtonCheckedColor = new Color (255, 255, 255);
		
		public static readonly Color ControlsButtonNormalColor = new Color(54, 82, 90);
		public static readonly Color ControlsButtonPressedColor = new Color(147, 182, 61);
		
		/// <summary>
		/// The same colour as LevelObjectiveButtonNormalColor, where alpha 255 is written out.
		/// </summary>
		public static readonly Color InfoImageColor = new Color(19, 125, 125);
		
		public static readonly Color BankImageColor = new Color(255, 255, 122);
		
		public static readonly Color BankButtonNormalColor = new Color(8, 49, 59);
		public static readonly Color BankButtonPressedColor = new Color(147, 182, 61);
		
		public static readonly Color BackButtonNormalColor = new Color(87, 99, 114);
		public static readonly Color BackButtonPressedColor = new Color(64, 82, 86);
		
		public static readonly Color BoosterImageColor = new Color(255, 255, 255);
		
		public static readonly Color TicketButtonNormalColor = new Color(221, 193, 12);
		public static readonly Color TicketButtonPressedColor = new Color(147, 182, 61);
		
		/// <summary>
		/// Alpha 255 is written out here but gives the same opaque colour as the three-part form.
		/// </summary>
		public static readonly Color OptionsButtonNormalColor = new Color(1, 255, 255, 255);
		public static readonly Color OptionsButtonPressedColor = new Color(203, 249, 111, 215);
		
		public static readonly Color DailyTaskUndoneImageColor = new Color(255, 255, 255);
		public static readonly Color DailyTaskDoneImageColor = new Color(51, 195, 155);
		
		public static readonly Color WatchAdButtonNormalColor = new Color(24, 185, 169);
		public static readonly Color WatchAdButtonPressedColor = new Color(29, 69, 196);
		
		public static readonly Color LevelOpenButtonNormalColor = new Color(201, 19, 19);
		public static readonly Color LevelOpenButtonPressedColor = new Color(199, 23, 133);
		
		/// <summary>
		/// Same values as the LevelOpen pair; UnlockLevelWindow uses this pair for its watch-ad
		/// button.
		/// </summary>
		public static readonly Color LevelAdButtonNormalColor = new Color(201, 19, 19);
		public static readonly Color LevelAdButtonPressedColor = new Color(199, 23, 133);

		public static readonly Color LevelObjectiveButtonNormalColor = new Color(19, 125, 125, 255);
		public static readonly Color LevelObjectiveButtonPressedColor = new Color(203, 248, 111, 215);

		public static readonly Color LevelPlayedButtonNormalColor = new Color(39, 203, 198);
		public static readonly Color LevelPlayedButtonPressedColor = new Color(139, 64, 212);
		
		public static readonly Color SubstratePlateImageColor = new Color(243, 228, 144);
		
		public static readonly Color SigninRewardGivenColor = new Color (51, 195, 155);
		public static readonly Color SigninRewardCurrentColor = new Color (255, 255, 255);
		public static readonly Color SigninRewardFutureColor = new Color (124, 57, 171);
		
		/// <summary>
		/// Black at half opacity; the alpha 0.5 stands for about 128 of 255.
		/// </summary>
		public static readonly Color SigninRewardShadowColor = new Color(0, 0, 0, 0.5f);

		public static readonly Color StickerBackgroundColor = new Color (13, 91, 97);
		
		public static readonly Color InGameWatchAdButtonNormalColor = new Color(211, 49, 109);
		public static readonly Color InGameWatchAdButtonPressedColor = new Color(100, 98, 212);
		
		public static readonly Color RankImageColor = new Color(201, 19, 19);
		
		public static readonly Color LevelpackButtonNormalColor = new Color(65, 130, 141);
		public static readonly Color LevelpackButtonPressedColor = new Color(35, 51, 43);
		
		public static readonly Color FacebookPanelConnectBackColor = new Color(39, 47, 60);
		
		/// <summary>
		/// UnlockLevelWindow also uses this pair for its buy-pack button.
		/// </summary>
		public static readonly Color CarButtonNormalColor = new Color(20, 132, 143);
		public static readonly Color CarButtonPressedColor = new Color(56, 43, 42);
		
		public static readonly Color WinnerTimeColor = new Color(3, 241, 180);
		public static readonly Color LoserTimeColor = new Color(55, 120, 130);
		
		public static readonly Color FriendWinPlateColor = new Color(26, 53, 69);
		public static readonly Color FriendWinPlateSubstrateColor = new Color(0, 106, 142);
		public static readonly Color FriendPlateSubstrateColor = new Color(65, 85, 105, 255);
		
		public static readonly Color FacebookButtonNormalColor = new Color(2, 204, 255);
		public static readonly Color FacebookButtonPressedColor = new Color(1, 31, 149);
		
		/// <summary>
		/// Alpha 30 of 255 makes this tint nearly transparent.
		/// </summary>
		public static readonly Color LockedCarColor = new Color(200, 255, 255, 30);
		
		public static readonly Color MenuBkgColor = new Color(0x36, 0x78, 0x73);
		public static readonly Color LoadingBkgColor = new Color(0x0f, 0x3c, 0x4e);
		
		public static readonly Color DarkFontColor = new Color(24, 64, 104);

		/// <summary>
		/// Used as the slice border of the sliced highlight in UIHelpWindow and as the right inset
		/// of the ticket button in the sticker shop.
		/// </summary>
		public static readonly int SlicedButtonOffset = 20;
		/// <summary>
		/// Image path passed to the sliced buttons of UnlockLevelWindow and to the help highlight
		/// of UIHelpWindow.
		/// </summary>
		public static readonly string SlicedButtonName = "ui/menu_sliced_element.png";
		
		/// <summary>
		/// The sticker shop adds it to both sides of a tile cell, so it is the gap between rows as
		/// well as between columns.
		/// </summary>
		public static readonly float HorizontalScrollOffset = 20;
		public static readonly float BankButtonOffset = 80;
		public static readonly float TicketButtonOffset = 120;
		public static readonly float ButtonsTitleOffset = 70;
		public static readonly float MainMenuButtonsOffset = 20;
        /// <summary>
        /// StickerImage takes it once off the tile height and twice off each side of the box the
        /// item picture is fitted into.
        /// </summary>
        public static readonly float StickerShopButtonOffset = 10;
		/// <summary>
		/// StickerImage reuses it as the left inset of its item picture.
		/// </summary>
		public static readonly float InGameBottomButtonsOffset = 25;
		public static readonly float BadgeNumOffset = 10;
		
		public static readonly int StickerBackgroundLineThickness = 13;
		
		/// <summary>
		/// Label font names; StickerImage uses Font18 for its badge, TapToContinueWindow Font25,
		/// UnlockLevelWindow Font23 and Font28.
		/// </summary>
		public static readonly string Font18 = "font_sailec18";
		public static readonly string Font23 = "font_sailec23";
		public static readonly string Font25 = "font_sailec25";
		public static readonly string Font28 = "font_sailec28";

		public static readonly string LevelButtonFontName = "font_race_off25";
	}
}
