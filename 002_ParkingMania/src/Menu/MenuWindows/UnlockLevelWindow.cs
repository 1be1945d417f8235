using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Audio;
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using ParkingMania.Model;
using ParkingMania.Services;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Level number and pack for the unlock window; a struct, so it is copied on assignment.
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

	/// <summary>
	/// Modal window that unlocks a level by watching an ad or buying its pack.
	/// </summary>
	public class UnlockLevelWindow : Window
	{
		
		LevelAdInfo _info;
		
		SlicedButtonWithImage _adsBtn;
		SlicedButton _buyPackBtn;
		SlicedButton _backBtn;
		
		Label _questionLabel;
		Label _buyLabel;
		Label _unlockLabel;
		
		public event Action<ProductId> BuyLevelPackClicked = delegate { };
		public event Action<Window> WindowClosed = delegate { };
		public event Action<int> WatchAdClickedForLevel = delegate { };


		public UnlockLevelWindow()
		{
			TouchType = TouchType.Enabled;
			// High touch priority so the window takes touches over the menus beneath it.
			TouchPriority = 1001;

			_questionLabel = new Label(MenuPresets.Font28, 
			                           new Rectangle(0,
			                                         0, 
			                                         WidthInPixelsAt60HD / 2, 
			                                         (int)(HeightInPixelsAt60HD / 9)),
			                           Localizer.Instance.GetString("want"), 
			                           Color.White);
			

			// Starts fully transparent.
			_questionLabel.Alpha = 0;
			_questionLabel.TextAlignment = Label.Align.Center;

			_buyLabel = new Label(MenuPresets.Font23,
			                      new Rectangle(0, 0, 
			                                    (int)(WidthInPixelsAt60HD * 0.8f),
			                                    _questionLabel.Height * 2),
			                      _questionLabel.Text + Localizer.Instance.GetString("buy_levelpack"), Color.White);
			
			_unlockLabel = new Label(MenuPresets.Font23,
			                         new Rectangle(0,
			                                       0, 
			                                       (int)(WidthInPixelsAt60HD * 0.8f), 
			                                       _questionLabel.Height * 2), 
			                         _questionLabel.Text + Localizer.Instance.GetString("watch_ad"), Color.White);
			
			
			
			_adsBtn = new SlicedButtonWithImage("objectives_n.png", "objectives_p.png",
			                                    new Rectangle((int)(WidthInPixelsAt60HD - (WidthInPixelsAt60HD * 0.309) - 10),
			                                                  (int)(HeightInPixelsAt60HD * 0.55),
			                                                  (int)(WidthInPixelsAt60HD * 0.309),
			                                                  (int)(HeightInPixelsAt60HD * 0.15)),
			                                    Localizer.Instance.GetString("watch_ad_to_open"),
			                                    "leveladbtn.png",
			                                    new Rectangle(0, 0, MenuPresets.ImageWidth, MenuPresets.ImageHeight));

			// Image and label ignore touch, so presses reach the button itself.
			_adsBtn.Image.TouchType = TouchType.Ignored;
			_adsBtn.LocalPosition = new Vector2((WidthInPixelsAt60HD - _adsBtn.Width)/2, HeightInPixelsAt60HD/2 + _adsBtn.Height/2);
			_adsBtn.Label.Image.TouchType = TouchType.Ignored;

			_adsBtn.Label.ColorNormal = MenuPresets.LevelAdButtonNormalColor;
			_adsBtn.Label.ColorPressed = MenuPresets.LevelAdButtonPressedColor;
			_adsBtn.Image.ColorNormal = MenuPresets.FriendPlateSubstrateColor;
			_adsBtn.Image.ColorPressed = MenuPresets.FriendPlateSubstrateColor;
			
			_adsBtn.Clicked += _OnAdsButtonClicked;
			
			AddChild (_adsBtn);
			_adsBtn.ExitAnimation = null;
			
			_buyPackBtn = new SlicedButton("ui/menu_sliced_element.png", 
			                               new Rectangle((int)(WidthInPixelsAt60HD - (WidthInPixelsAt60HD * 0.64) - 10),
			                                             (int)(HeightInPixelsAt60HD * 0.25),
			                                             (int)(WidthInPixelsAt60HD * 0.65),
			                                             (int)(HeightInPixelsAt60HD * 0.22)),
			                               MenuPresets.CarButtonNormalColor,
			                               MenuPresets.CarButtonPressedColor,
			                               150, 5, 25);
			
			_buyPackBtn.LocalPosition = new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _buyPackBtn.Height)/2);
			_buyPackBtn.Text = Localizer.Instance.GetString("buy_levelpack");
			_buyPackBtn.TextFont = MenuPresets.Font23;
			_buyPackBtn.Clicked += _OnBuyLevelpackButtonClicked;
			AddChild (_buyPackBtn);
			
			_backBtn = new SlicedButton("ui/menu_sliced_element.png",
			                            new Rectangle(-10,
			                                          (int)(HeightInPixelsAt60HD - (HeightInPixelsAt60HD * 0.22)),
			                                          (int)(WidthInPixelsAt60HD * 0.302),
			                                          (int)(HeightInPixelsAt60HD * 0.22)),
			                            MenuPresets.BackButtonNormalColor,
			                            MenuPresets.BackButtonPressedColor,
			                            150, 5, 25);
			_backBtn.Text = Localizer.Instance.GetString("back");
			_backBtn.TextFont = MenuPresets.Font23;
			_backBtn.Clicked += _OnBackButtonClicked;
			AddChild (_backBtn);
			
			Shown += _OnShown;
			Hidden += _OnHidden;
		}
		
		/// <summary>
		/// Call before showing; _CheckAdVisibility reads _info.
		/// </summary>
		public void Setup(LevelAdInfo info)
		{
			_info = info;
			
			_questionLabel.Text = Localizer.Instance.GetString("want");
			_unlockLabel.Text = _questionLabel.Text + Localizer.Instance.GetString("watch_ad");
		}
		
		void _OnShown(Window window)
		{
			_CheckAdVisibility();
		}
		
		void _OnHidden(Window window)
		{
			Hide();
		}

		
		void _CheckAdVisibility()
		{
			// Both buttons show only once the pack's step block is done and the player has ads;
			// otherwise both hide.
			if(LevelPack6Impl.IsStepBlockCompleted(_info.LevelPack.LevelPackNumber) && !PlayerProfile.Instance.NoAds)
			{
				if(GameInfo.IsAdsSupported && IoC.Resolve<Fuse>().IsAdAvailableForZone(Fuse.VideoZoneUnlockLevel))
					_adsBtn.Visible = !LevelPack6Impl.IsStepCompleted(_info.LevelPack.LevelPackNumber, _info.LevelNum);
				else
					_adsBtn.Visible = false;
					
				// Packs meant for sale never show the buy button here.
				_buyPackBtn.Visible = IoC.Resolve<IStore>().CanMakePayments() && _info.LevelPack.Intent != LevelIntent.Sell;
				
			}
			else
			{
				_adsBtn.Visible = false;
				_buyPackBtn.Visible = false;
			}
			
			// With both buttons the buy button is placed by the ad button's height; with one
			// button it is centred.
			if(_buyPackBtn.Visible)
			{
				if(_adsBtn.Visible)
					_buyPackBtn.LocalPosition = 
						new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _adsBtn.Height)/2);
				else
					_buyPackBtn.LocalPosition = 
						new Vector2((WidthInPixelsAt60HD - _buyPackBtn.Width)/2, (HeightInPixelsAt60HD - _buyPackBtn.Height)/2);

				// Labels are added only if the question label is not yet visible, so repeated
				// shows add them once.
				if(!_questionLabel.Visible)
				{
					AddChild(_questionLabel);
					AddChild(_buyLabel);
				}
			}
			else
			{
				if(_adsBtn.Visible)
					_adsBtn.LocalPosition = new Vector2((WidthInPixelsAt60HD - _adsBtn.Width)/2, (HeightInPixelsAt60HD - _adsBtn.Height)/2);

				if(!_questionLabel.Visible)
				{
					AddChild(_questionLabel);
					AddChild(_unlockLabel);
				}
			}
			
		}
		
		void _OnBuyLevelpackButtonClicked(ButtonBase button)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			LevelPackIAP pack = _info.LevelPack;
			// Pack product ids follow PackLevelpacksOld in step with the pack number.
			BuyLevelPackClicked (pack.LevelPackNumber + ProductId.PackLevelpacksOld);
			IoC.Resolve<IWindowsQueue>().CloseCurrentModalWindow();
			
			EventDispatcher eventInfo = new EventDispatcher ();
			eventInfo.AddStringParameter (GAEvent.PARAM_FROM, "Purchase levelpack");
			eventInfo.AddStringParameter ("LevelpackName", pack.LevelPackNumber + ProductId.PackLevelpacksOld + "");
			GA.Instance.PostLogEvent (GAEvent.PurchaseLevelpack, eventInfo);
		}
		
		void _OnBackButtonClicked(ButtonBase button)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			
			// Tells listeners about the parent before the modal window closes.
			WindowClosed (Parent);
			IoC.Resolve<IWindowsQueue>().CloseCurrentModalWindow();
		}
		
		void _OnAdsButtonClicked (Window window)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			WatchAdClickedForLevel (_info.LevelNum);
			IoC.Resolve<IWindowsQueue> ().CloseCurrentModalWindow ();
		}
	}
}
