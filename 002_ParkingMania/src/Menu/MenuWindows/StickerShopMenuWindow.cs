using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using ParkingMania.Logic;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.Services;
using ParkingMania.Services.Data;
using ParkingMania.Model;
using System.Collections.Generic;
using Ixrivan.Engine.Logic.BoosterEngine;
using System.Linq;
using ParkingMania.States.Game;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Sticker shop: a scroll of buy buttons, one for the last sticker of each shop group and owned
	/// group, plus a ticket button.
	/// </summary>
	public class StickerShopMenuWindow : MenuWindowWithSubstrate, IDisposable
	{
		ScrollWindow _scroll;
		BuyBoosterHandler _buyBoosterHandler;
		
		TicketButton _ticketButton;
		
		List<BuyBoosterImage> _scrollItems = new List<BuyBoosterImage>();
		
		/// <summary>
		/// Each item is unsubscribed before the handler is disposed, so no item raises into a
		/// disposed handler.
		/// </summary>
		public override void OnUnload ()
		{
			base.OnUnload ();
			
			foreach(BuyBoosterImage item in _scrollItems)
				item.Unsubscribe();
			
			_buyBoosterHandler.Dispose();
		}
		
		/// <summary>
		/// Only a visible ticket button is updated; a window without one does nothing here.
		/// </summary>
		public override void OnUpdate (GameTime gameTime)
		{
			if(_ticketButton == null)
				return;
			
			if(_ticketButton.Visible)
				_ticketButton.Update(gameTime);
		}
		
		/// <summary>
		/// While the window is shown the touch dispatcher skips the ticket button.
		/// </summary>
		void _OnShown (Window window)
		{
			if(_ticketButton == null)
				return;
			
			TouchDispatcher.SkipEventForElement (_ticketButton);
		}
		
		/// <summary>
		/// Reverses the skip set in _OnShown.
		/// </summary>
		void _OnHidden (Window window)
		{
			TouchDispatcher.UnskipEventForElement (_ticketButton);
		}
		
		void _CreateScroll()
		{
			_scroll = new ScrollWindow(new Rectangle(0,
			                                         0,
			                                         Substrate.Width,
			                                         (int)(Substrate.Height - Substrate.Image.Size.Height * 0.04f) ));
			
			
			PlayerProfile profile = PlayerProfile.Instance;
			Sticker[][] shopstickers = profile.ShopStickers;
			Sticker[][] stickers = profile.Stickers;
			for(int i = 0; i < shopstickers.Length; i++)
			{
				// Last() throws on an empty group, so every group must hold at least one sticker.
				_scrollItems.Add(new BuyBoosterImage(shopstickers[i].Last()));
			}
			
			for(int i = 0, size = stickers.Length; i < size; i++)
			{
				_scrollItems.Add(new BuyBoosterImage(stickers[i].Last()));
			}
			
			// Rearranges the list in place across three columns; for j and i equal nothing is
			// copied. Items are assigned, not swapped, so one item can appear twice.
			int k = 0;
			for(int j = 0; j < 3; j++)
			{
				k = j;
				for(int i = 0; i < _scrollItems.Count/3; i++)
				{
					if(j != i)
						_scrollItems[k] = _scrollItems[j+ (i * 3)];
					k = j + (i + 1) * 3;
				}
			}
			
			// Caps the list at three items per sticker slot; with StickersToStick 2 at most 6
			// items remain.
			while(_scrollItems.Count > (3 * profile.StickersToStick) )
				_scrollItems.RemoveAt(_scrollItems.Count - 1);

			EventDispatcher eventInfo = new EventDispatcher ();
			eventInfo.AddStringParameter (GAEvent.PARAM_FROM, Win.Uid);
			GA.Instance.PostLogEvent (GAEvent.EVENT_LEAVE, eventInfo);

			bool showNew = false;
			// Always false here, so the handler is set up without the new mark.
			_buyBoosterHandler.Setup(showNew);
			
			foreach(BuyBoosterImage item in _scrollItems)
			{
				_buyBoosterHandler.Subscribe(item);
				_scroll.AddItem(item);
			}
			
			// Marks new items after every item is subscribed and added.
			_RefreshScroll();
			Win.AddChild(_scroll);
		}
		
		void _OnBoosterBought(BoosterType type)
		{
			_RefreshScroll();
		}
		
		void _OnTicketButtonClicked(Window window)
		{
			// Five or more tickets open the ticket set window; fewer offer an ad for tickets.
			if(PlayerProfile.Instance.AvailableTickets >= 5)
				IoC.Resolve<IWindowsQueue>().ShowModalWindowImmediately<TicketsSetClosableModalWindow>();
			else
				IoC.Resolve<IWindowsQueue>().ShowModalWindowImmediately<WatchAdForTicketsModalWindow>();
		}
		
		void _RefreshScroll()
		{
			foreach(BuyBoosterImage image in _scrollItems)
				image.UpdateAsNewIfNeeded();
		}
		
		void _OnBuyBoosterClicked (BoosterType type)
		{
			EventDispatcher eventInfo = new EventDispatcher ();
			eventInfo.AddStringParameter (GAEvent.PARAM_FROM, Uid);
			eventInfo.AddStringParameter ("BoosterName", type.ToString ());
			GA.Instance.PostLogEvent (GAEvent.PurchaseBooster, eventInfo);

			PlayerProfile profile = PlayerProfile.Instance;
			// A sticker not yet owned is looked up by type in the shop groups and bought only when
			// none is available; an owned sticker is always bought.
			Sticker s = profile.GetStickerByType(type);
			if(s == null)
			{
				// The booster type's numeric value indexes ShopStickers, so enum order must match
				// group order.
				s = profile.ShopStickers[(int)type].Last();
				if(s.AvailableCount == 0)
					profile.PurchaseSticker(s);
			}
			else
			{
				profile.PurchaseSticker(s);
			}
		}
		
		public void Dispose ()
		{
			// Re-enters the current menu scene.
			MenuScene prev = IoC.Resolve<IMenu>().CurrentMenu;
			IoC.Resolve<IMenu>().EnterMenu(prev);
		}
		
		public override Window[][] GuiMenuItems 
		{
			get
			{
				return new Window[][]
				{
					new Window[]{ _scroll },
					new Window[]{ _ticketButton, Substrate.BackButton },
				};
			}
		}
		
		public override Window GuiMenuItem 
		{
			get
			{
				return MenuItem;
			}
		}
	}
}
