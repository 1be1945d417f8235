/*
 * A sticker tile sizes itself from the menu, fits the sticker's picture into its left third while
 * keeping its proportions, and, for any sticker that is not consumable, adds a red corner with a
 * tilted "new" label; HideCorner takes that corner away for good.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Data;
using ParkingMania.Model;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Background tile for one sticker: half the menu's width, a fifth of its height less one
	/// StickerShopButtonOffset.
	/// </summary>
	public class StickerImage : Image
	{
		Image _corner;

		public StickerImage(Sticker s) : base("boosters/small_background.png")
		{
			FixedSize = new Vector2(PlatformPreferences.MenuWidth / 2, PlatformPreferences.MenuHeight / 5 - MenuPresets.StickerShopButtonOffset);
			Color = MenuPresets.StickerBackgroundColor;
			Sticker = s;

			Image itemImage = new Image("boosters/" + s.ImageName);
			Vector2 bounds = new Vector2(Width / 3 - (int)MenuPresets.StickerShopButtonOffset * 2, Height - (int)MenuPresets.StickerShopButtonOffset * 2);
			// The smaller ratio fits both sides: a 200×100 box and a 400×100 picture give min(0.5,
			// 1) = 0.5, so the picture becomes 200×50.
			float scale = System.Math.Min(bounds.X / itemImage.Width, bounds.Y / itemImage.Height);
			itemImage.FixedSize = itemImage.Size * scale;
			AddChild(itemImage);
			itemImage.SetPosition(MenuPresets.InGameBottomButtonsOffset, 0, WindowHAlign.Left, WindowVAlign.Center);

			if (s.Type != StickerType.Consumable)
			{
				_corner = new Image("boosters/red_corner.png");
				// The corner is a square a quarter of the box width, set against the top edge
				// three quarters of that width in from the left.
				_corner.FixedSize = new Vector2(bounds.X / 4, bounds.X / 4);
				_corner.Position = new Vector2(bounds.X * 3 / 4, 0);
				
				Label badgeText = new Label(MenuPresets.Font18, "new");
				badgeText.NormalTextColor = Color.White;
				badgeText.RotationInDegrees = 335;
				_corner.AddChild(badgeText);
				badgeText.PlaceInCenterOfParent();

				AddChild(_corner);
			}
		}

		/// <summary>
		/// The sticker the tile shows.
		/// </summary>
		public Sticker Sticker { get; private set; }

		public void HideCorner()
		{
			if (_corner != null)
			{
				_corner.Hide();
				// Cleared after hiding, so a second call does nothing.
				_corner = null;
			}
		}
	}
}
