/*
 * Offers a locked level: over a dark screen the player can buy the level's pack, watch an ad to
 * open that level, or go back. Setup stores the level and its pack and must run before the window
 * is shown, since each show decides from them which buttons appear and lays them out. Each button
 * raises its own event with the data its listener needs, then takes the window off the root window
 * it is modal in; the back key does what the back button does.
 */
using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Audio;
using Ixrivan.Engine;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using Rectangle = System.Drawing.RectangleF;
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using ParkingMania.Model;
using ParkingMania.Services;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Pairs a level number with its level pack; WatchAdClickedForLevel sends LevelNum and
	/// BuyLevelPackClicked the pack's StoreId.
	/// </summary>
	public struct LevelAdInfo
	{
		public int LevelNum;
		public LevelPackIAP LevelPack;
		
		public LevelAdInfo(int levelNum, LevelPackIAP levelPack)
		{
			LevelNum = levelNum;
			LevelPack = levelPack;
		}
	}

	public class UnlockLevelWindow : Window, IBackKeyHandler
	{
		
		LevelAdInfo _info;
		
		SlicedButtonWithImage _adsBtn;
		SlicedButton _buyPackBtn;
		SlicedButton _backBtn;
		
		Label _questionLabel;
		Label _buyLabel;
		Label _unlockLabel;
		
		/// <summary>
		/// Each event starts as an empty delegate, so the buttons can raise it with no listener.
		/// </summary>
		public event Action<ProductId> BuyLevelPackClicked = delegate { };
		public event Action<Window> WindowClosed = delegate { };
		public event Action<int> WatchAdClickedForLevel = delegate { };


		public UnlockLevelWindow()
		{
			// The window takes the touches over the menus beneath it.
			IsHandlingInput = true;
			// The window and its black backdrop at 70 percent alpha span the whole menu area.
			Size = new Vector2(WidthInPixelsAt60HD, HeightInPixelsAt60HD);
			var bkg = new UiRectangle("bkg") { Color = Color.Black, Alpha = 0.7f, Size = Size };
			AddChild(bkg);

			_questionLabel = _NewLabel(MenuPresets.Font28, 
			                           new Rectangle(0,
			                                         0, 
			                                         WidthInPixelsAt60HD / 2, 
			                                         HeightInPixelsAt60HD / 9),
			                           LocalizationService.GetText("want"), 
			                           Color.White);
			

			// The question label stays invisible; its text is prefixed to the buy and unlock
			// labels, and its Parent only marks that the labels have been added.
			_questionLabel.Alpha = 0;
			_questionLabel.TextAlignmentH = HorizontalAlignment.Center;

			// The buy and unlock labels are placed later, centred a quarter of the height down,
			// once _CheckAdVisibility adds them.
			_buyLabel = _NewLabel(MenuPresets.Font23,
			                      new Rectangle(0, 0, 
			                                    (int)(WidthInPixelsAt60HD * 0.8f),
			                                    _questionLabel.Height * 2),
			                      _questionLabel.Text + LocalizationService.GetText("buy_levelpack"), Color.White);
			
			_unlockLabel = _NewLabel(MenuPresets.Font23,
			                         new Rectangle(0,
			                                       0, 
			                                       (int)(WidthInPixelsAt60HD * 0.8f), 
			                                       _questionLabel.Height * 2), 
			                         _questionLabel.Text + LocalizationService.GetText("watch_ad"), Color.White);
			
			
			
			// Sized 0.309 of the menu width by 0.15 of its height; the position from the rectangle
			// is replaced at once below, and again on a show that displays the button.
			_adsBtn = _NewAdButton("objectives_n.png", "objectives_p.png",
			                                    new Rectangle((int)(WidthInPixelsAt60HD - (WidthInPixelsAt60HD * 0.309) - 10),
			                                                  (int)(HeightInPixelsAt60HD * 0.55),
			                                                  (int)(WidthInPixelsAt60HD * 0.309),
			                                                  (int)(HeightInPixelsAt60HD * 0.15)),
			                                    LocalizationService.GetText("watch_ad_to_open"),
			                                    "leveladbtn.png",
			                                    new Rectangle(0, 0, 96, 96));

			_adsBtn.Image.IsHandlingInput = false;
			_adsBtn.Position = new Vector2((WidthInPixelsAt60HD - _adsBtn.Width)/2, HeightInPixelsAt60HD/2 + _adsBtn.Height/2);
			_adsBtn.Label.NormalTextColor = Color.White;
			_adsBtn.NormalColor = MenuPresets.LevelAdButtonNormalColor;
			_adsBtn.PressedColor = MenuPresets.LevelAdButtonPressedColor;
			_adsBtn.Image.Color = MenuPresets.FriendPlateSubstrateColor;
			
			_adsBtn.Clicked += _OnAdsButtonClicked;
			
			AddChild (_adsBtn);
			
			_buyPackBtn = _NewButton(MenuPresets.SlicedButtonName, 
			                               new Rectangle((int)(WidthInPixelsAt60HD - (WidthInPixelsAt60HD * 0.64) - 10),
			                                             (int)(HeightInPixelsAt60HD * 0.25),
			                                             (int)(WidthInPixelsAt60HD * 0.65),
			                                             (int)(HeightInPixelsAt60HD * 0.22)),
			                               MenuPresets.CarButtonNormalColor,
			                               MenuPresets.CarButtonPressedColor,
			                               150, 5, 25);
			
			_buyPackBtn.Position = new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _buyPackBtn.Height)/2);
			_buyPackBtn.SetTextAndFont(LocalizationService.GetText("buy_levelpack"), MenuPresets.Font23);
			_buyPackBtn.HorizontalAlignment = HorizontalAlignment.Center;
			_buyPackBtn.VerticalAlignment = VerticalAlignment.Center;
			_buyPackBtn.Clicked += _OnBuyLevelpackButtonClicked;
			AddChild (_buyPackBtn);
			
			// Placed 10 pixels past the left edge and flush with the bottom, since it is moved up
			// by the same 0.22 of the menu height that is its height.
			_backBtn = _NewButton(MenuPresets.SlicedButtonName,
			                            new Rectangle(-10,
			                                          (int)(HeightInPixelsAt60HD - (HeightInPixelsAt60HD * 0.22)),
			                                          (int)(WidthInPixelsAt60HD * 0.302),
			                                          (int)(HeightInPixelsAt60HD * 0.22)),
			                            MenuPresets.BackButtonNormalColor,
			                            MenuPresets.BackButtonPressedColor,
			                            150, 5, 25);
			_backBtn.SetTextAndFont(LocalizationService.GetText("back"), MenuPresets.Font23);
			_backBtn.HorizontalAlignment = HorizontalAlignment.Center;
			_backBtn.VerticalAlignment = VerticalAlignment.Center;
			_backBtn.Clicked += _OnBackButtonClicked;
			AddChild (_backBtn);
			
			Shown += _OnShown;
			Hidden += _OnHidden;
		}
		
		/// <summary>
		/// Refreshes the question text and the unlock label's text, which is the question followed
		/// by the "watch_ad" string.
		/// </summary>
		public void Setup(LevelAdInfo info)
		{
			_info = info;
			
			_questionLabel.Text = LocalizationService.GetText("want");
			_unlockLabel.Text = _questionLabel.Text + LocalizationService.GetText("watch_ad");
		}
		
		void _OnShown(Window window)
		{
			_CheckAdVisibility();
		}
		
		void _OnHidden(Window window)
		{
			Hide();
		}

		
		/// <summary>
		/// Decides on each show which buttons appear from the pack and the platform, lays them out,
		/// then adds and places the message labels.
		/// </summary>
		void _CheckAdVisibility()
		{
			// Both buttons show only while the pack is not bought; the ad only while the player
			// has ads and one is there.
			if(!_info.LevelPack.IsBought)
			{
				if(GameInfo.IsAdsSupported && PlatformServices.Fuse.IsAdAvailableForZone(VIDEO_ZONE_UNLOCK_LEVEL))
					_adsBtn.IsVisible = !PMApplication.StoreData.RemoveAdsBought;
				else
					_adsBtn.IsVisible = false;
					
				// The buy button also needs the store to accept payments on this device, whatever
				// the ad button does.
				_buyPackBtn.IsVisible = PlatformServices.Store.CanMakePayments();
				
			}
			else
			{
				_adsBtn.IsVisible = false;
				_buyPackBtn.IsVisible = false;
			}
			
			// E.g. with an 800-high menu, a 176-high buy button and a 120-high ad button: the buy
			// button's top is (800 − 120) / 2 = 340 and its bottom 516, and the ad button goes 120
			// / 8 = 15 below, at 531.
			if(_buyPackBtn.IsVisible)
			{
				// With the ad button also shown, the buy button's top comes from the ad button's
				// height, (H − adHeight) / 2, rather than its own.
				if(_adsBtn.IsVisible)
					_buyPackBtn.Position = 
						new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _adsBtn.Height)/2);
				else
					_buyPackBtn.Position = 
						new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _buyPackBtn.Height)/2);

				// Labels are added only if the question label is not yet shown, so repeated
				// shows add them once.
				if(_questionLabel.Parent == null)
				{
					AddChild(_questionLabel);
					AddChild(_buyLabel);
				}
			}
			else
			{
				// With no buy button, the ad button alone is centred in the menu.
				if(_adsBtn.IsVisible)
					_adsBtn.Position = new Vector2((WidthInPixelsAt60HD - _adsBtn.Width)/2, (HeightInPixelsAt60HD - _adsBtn.Height)/2);

				if(_questionLabel.Parent == null)
				{
					AddChild(_questionLabel);
					AddChild(_unlockLabel);
				}
			}
			// Under the buy button, the ad button keeps clear of it.
			if(_buyPackBtn.IsVisible && _adsBtn.IsVisible)
				_adsBtn.Y = _buyPackBtn.Bottom + _adsBtn.Height / 8;
			// Only a label that was added is placed, a quarter of the menu height from the top.
			foreach (var label in new[] { _buyLabel, _unlockLabel })
				if (label.Parent == this)
					label.SetPosition(0, HeightInPixelsAt60HD / 4, WindowHAlign.Center, WindowVAlign.Top);
			
		}
		
		void _OnBuyLevelpackButtonClicked(Window button)
		{
			GE.Sound.PlaySfx ("blockout", 0.5f);
			LevelPackIAP pack = _info.LevelPack;
			// The event is raised with the pack's store id before the window closes; the analytics
			// event follows the close.
			BuyLevelPackClicked (pack.StoreId);
			_Close();
			
			PlatformServices.Fuse.RegisterEvent("Purchase levelpack", "LevelpackName", pack.StoreId.ToString(), null);
		}
		
		void _OnBackButtonClicked(Window button)
		{
			GE.Sound.PlaySfx ("blockout", 0.5f);
			
			// Raised before _Close, while Parent is still the window's root.
			WindowClosed (Parent);
			_Close();
		}
		
		void _OnAdsButtonClicked (Window window)
		{
			GE.Sound.PlaySfx ("blockout", 0.5f);
			WatchAdClickedForLevel (_info.LevelNum);
			_Close();
		}

		/// <summary>
		/// Back closes the window.
		/// </summary>
		public bool OnBackKeyPressed()
		{
			_OnBackButtonClicked(_backBtn);
			return true;
		}

		/// <summary>
		/// Ad zone name checked before the ad button is offered.
		/// </summary>
		internal const string VIDEO_ZONE_UNLOCK_LEVEL = "UnlockLevel";

		/// <summary>
		/// The window covers the menu space.
		/// </summary>
		int WidthInPixelsAt60HD { get { return (int)Ixrivan.Engine.PlatformPreferences.MenuWidth; } }
		/// <summary>
		/// Menu size truncated to whole pixels, read each time rather than cached.
		/// </summary>
		int HeightInPixelsAt60HD { get { return (int)Ixrivan.Engine.PlatformPreferences.MenuHeight; } }

		void _Close()
		{
			// Removal happens only when the parent is a RootWindow; with any other parent, or
			// none, the window stays.
			var root = Parent as RootWindow;
			if (root != null)
				root.RemoveModalWindow(this);
		}

		/// <summary>
		/// A label of the font and colour in the rectangle's width at its place.
		/// </summary>
		static Label _NewLabel(string font, Rectangle rectangle, string text, Color color)
		{
			var label = new Label(font, text);
			label.NormalTextColor = color;
			label.Position = new Vector2(rectangle.X, rectangle.Y);
			return label;
		}

		/// <summary>
		/// A sliced button in the rectangle; its image is sliced offset pixels from its edges.
		/// </summary>
		static SlicedButton _NewButton(string image, Rectangle rectangle, Color normalColor, Color pressedColor, int sliceSize, int offset, int textSize)
		{
			// The rectangle's size becomes the button size and its corner the position; offset is
			// passed on as the slice offset.
			var button = new SlicedButton(image, normalColor, pressedColor, new Vector2(rectangle.Width, rectangle.Height), offset);
			button.Position = new Vector2(rectangle.X, rectangle.Y);
			button.NormalTextColor = Color.White;
			return button;
		}

		static SlicedButtonWithImage _NewAdButton(string normalImage, string pressedImage, Rectangle rectangle, string text, string image, Rectangle imageRectangle)
		{
			// The ad button always uses the shared sliced image and the LevelAd colour pair, with
			// the image name and text passed in.
			var button = new SlicedButtonWithImage(MenuPresets.SlicedButtonName, MenuPresets.LevelAdButtonNormalColor, MenuPresets.LevelAdButtonPressedColor,
				new Vector2(rectangle.Width, rectangle.Height), image, text);
			button.Position = new Vector2(rectangle.X, rectangle.Y);
			return button;
		}
	}
}
