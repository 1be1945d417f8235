using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Services.GfxDevice;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Data;
using ParkingMania.Services.Graphics;
using ParkingMania.Model;
using Ixrivan.Engine.Utilities;
using Ixrivan.Engine.Logic.BoosterEngine;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Background tile for one sticker: full virtual width, a fifth of the virtual height less one
	/// StickerShopButtonOffset.
	/// </summary>
	public class StickerImage : Image
	{
		Image _corner;

		public StickerImage(Sticker s) : base("boosters/small_background.png", 
		                                      new Rectangle(0, 
		                                                    0, 
		                                                    IoC.Resolve<IGraphicsDevice>().VirtualWidth, 
		                                                    IoC.Resolve<IGraphicsDevice>().VirtualHeight / 5 
		                                                    - (int)MenuPresets.StickerShopButtonOffset))
		{
			Color = MenuPresets.StickerBackgroundColor;

			Texture2D icon = IoC.Resolve<IAtlasCatalog>().GetTexture(s.BoosterIcon);
			// The icon fits in the left third of the tile, inset by the offset on each side; e.g.
			// width 600 and offset 10 give 600/3 - 20 = 180.
			Size bounds = new Size(Width / 3 - (int)MenuPresets.StickerShopButtonOffset * 2, Height - (int)MenuPresets.StickerShopButtonOffset * 2);
			// Best-fit scale keeps the icon inside bounds; the icon is centred vertically with
			// this scale.
			Vector2 scale = LocationParams.ComputeBestFitScaleFactor(new Size(icon.Width, icon.Height), new Size(bounds.Width, bounds.Height));

			Image itemImage = new Image("boosters/" + s.BoosterIcon, 
			                            new Rectangle((int)MenuPresets.InGameBottomButtonsOffset, 
			                                          (int)(Height/2 - icon.Height * scale.Y/2), 
			                                          (int)(icon.Width * scale.X), 
			                                          (int)(icon.Height * scale.Y)));
			AddChild(itemImage);

			if (PlayerProfile.Instance.IsStickerNewlyUnlocked(s))
			{
				// The red corner sits at three quarters of the icon bounds, so it tracks the icon
				// area rather than the whole tile.
				_corner = new AtlasImage("boosters/red_corner.png", new Rectangle(bounds.Width * 3 / 4, 0, bounds.Width / 4, Width / 4));
				
				string strBange = Localizer.Instance.GetString("new");
				Font scale_font = IoC.Resolve<IGraphicsDevice>().Fonts.Get(MenuPresets.Font18);
				Vector2 txtsize = scale_font.MeasureString(strBange);
				// The label is 1.22 times the text height halved, and centred on the corner's
				// mid-height.
				Label _bangeText = new Label(MenuPresets.Font18,
				                             new Rectangle(0, (int)(_corner.Height/2- txtsize.Y * 1.22f/ 2), _corner.Width, (int)((txtsize.Y * 1.22f)/2)),
				                             strBange, Color.White);
				_bangeText.TextAlignment = Label.Align.Center;
				// Tilts the text to match the diagonal corner.
				_bangeText.Angle = 335;
				_corner.AddChild(_bangeText);

				AddChild(_corner);
			}
		}

		/// <summary>
		/// Can be called more than once; after the first call _corner is null and later calls do
		/// nothing.
		/// </summary>
		public void HideCorner()
		{
			if (_corner != null)
			{
				_corner.Hide();
				_corner = null;
			}
		}
	}
}
