/*
 * Sticker shop screen: a grid of booster tiles under a ticket button in the top stripe. OnLoad
 * builds everything and hooks Shown and Hidden, which subscribe and unsubscribe the booster
 * handler and the ticket button's click, so the handler and the button must exist before the
 * window is first shown. Buying goes through BuyBoosterHandler, and each BoosterBought, like each
 * show, refreshes every tile.
 */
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
using ParkingMania.Platform;
using System.Linq;
using ParkingMania.States.Game;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
	public class StickerShopMenuWindow : MenuWindowWithSubstrate, IDisposable
	{
		ScrollWindow _scroll;
		BuyBoosterHandler _buyBoosterHandler;
		
		TicketButton _ticketButton;
		
		List<BuyBoosterImage> _scrollItems = new List<BuyBoosterImage>();
		
		/// <summary>
		/// Tiles per row in the grid, and the size of the first row GuiMenuItems returns.
		/// </summary>
		private const int COLUMNS_NUM = 4;
		
		/// <summary>
		/// The boosters to buy or open under the tickets the player has.
		/// </summary>
		public override bool OnLoad()
		{
			base.OnLoad();
			Title = "sticker_shop";
			_ticketButton = new TicketButton();
			_upStripe.AddChild(_ticketButton);
			_ticketButton.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
			// Made after the ticket button is positioned, since it is given that position.
			_buyBoosterHandler = new BuyBoosterHandler(true, _ticketButton.Position);
			_buyBoosterHandler.BoosterBought += _OnBoosterBought;
			_CreateScroll();
			Shown += _OnShown;
			Hidden += _OnHidden;
			return true;
		}
		
		public override void OnUnload ()
		{
			base.OnUnload ();
			
			foreach(BuyBoosterImage item in _scrollItems)
			{
				item.BuyButtonClicked -= _OnBuyBoosterClicked;
				item.Dispose();
			}
			
			_buyBoosterHandler.Dispose();
			_ticketButton.Dispose();
		}
		
		public override void OnUpdate (GameTime gameTime)
		{
			// Skips updating until OnLoad has made the button; a hidden button is not updated.
			if(_ticketButton == null)
				return;
			
			if(_ticketButton.IsVisible)
				_ticketButton.Update(gameTime.TotalGameTime);
		}
		
		/// <summary>
		/// While the window is shown its ticket button answers.
		/// </summary>
		void _OnShown (Window window)
		{
			_buyBoosterHandler.Subscribe();
			_RefreshScroll();
			if(_ticketButton == null)
				return;
			
			_ticketButton.Clicked += _OnTicketButtonClicked;
		}
		
		/// <summary>
		/// Reverses what _OnShown set.
		/// </summary>
		void _OnHidden (Window window)
		{
			_buyBoosterHandler.Unsubscribe();
			_ticketButton.Clicked -= _OnTicketButtonClicked;
		}
		
		/// <summary>
		/// A tile for each booster type but Any, in rows of COLUMNS_NUM over the working area.
		/// </summary>
		void _CreateScroll()
		{
			var items = new Window("Boosters");
			foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
			{
				if (type != BoosterType.Any)
					_scrollItems.Add(new BuyBoosterImage(type));
			}
			
			var profile = GCS.StickerBookService;
			// Keeps at most 3 × StickersToStick tiles, dropping the last in enum order; e.g.
			// StickersToStick 2 keeps 6 tiles, and 0 leaves none.
			while(_scrollItems.Count > (3 * profile.StickersToStick) )
				_scrollItems.RemoveAt(_scrollItems.Count - 1);
			
			var cell = BuyBoosterImage.SIZE + new Vector2(MenuPresets.HorizontalScrollOffset, MenuPresets.HorizontalScrollOffset);
			// Fills rows left to right: with 4 columns, tile 5 sits in column 1 of row 1, at
			// (cell.X, cell.Y).
			for(int i = 0; i < _scrollItems.Count; i++)
				_scrollItems[i].Position = new Vector2(i % COLUMNS_NUM * cell.X, i / COLUMNS_NUM * cell.Y);
			// Rounds the row count up: 6 tiles give (6 + 3) / 4 = 2 rows.
			items.Size = new Vector2(COLUMNS_NUM * cell.X, (_scrollItems.Count + COLUMNS_NUM - 1) / COLUMNS_NUM * cell.Y);
			
			foreach(BuyBoosterImage item in _scrollItems)
			{
				item.BuyButtonClicked += _OnBuyBoosterClicked;
				items.AddChild(item);
			}
			
			_RefreshScroll();
			_workingArea.AddChild(items);
			items.PlaceInCenterOfParent();
		}
		
		void _OnBoosterBought(BoosterType type)
		{
			_RefreshScroll();
		}
		
		void _OnTicketButtonClicked(Window window)
		{
			// With 5 or more tickets a tap opens the bank; below that, the handler offers tickets
			// instead.
			if(PMApplication.StoreData.Tickets >= 5)
				RaiseNextMenuButtonClicked(new BankMenuWindow());
			else
				_buyBoosterHandler.OfferTickets();
		}
		
		void _RefreshScroll()
		{
			foreach(BuyBoosterImage image in _scrollItems)
				image.Update();
		}
		
		void _OnBuyBoosterClicked (BoosterType type)
		{
			// The purchase attempt is logged before the handler acts on it.
			PlatformServices.Fuse.RegisterEvent("PurchaseBooster", "BoosterName", type.ToString(), null);
			_buyBoosterHandler.Handle(type);
		}
		
		public void Dispose ()
		{
			_buyBoosterHandler.BoosterBought -= _OnBoosterBought;
		}
		
		/// <summary>
		/// The first row holds the first COLUMNS_NUM tiles and the second all the rest, however
		/// many rows the grid has.
		/// </summary>
		public override Window[][] GuiMenuItems 
		{
			get
			{
				return new Window[][]
				{
					_scrollItems.Take(COLUMNS_NUM).ToArray(),
					_scrollItems.Skip(COLUMNS_NUM).ToArray(),
				};
			}
		}
		
		public override Window GuiMenuItem 
		{
			get
			{
				// Null when no tiles are left after trimming.
				return _scrollItems.FirstOrDefault();
			}
		}
	}
}
