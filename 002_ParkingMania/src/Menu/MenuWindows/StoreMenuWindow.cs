using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Audio;
using ParkingMania.Services.Data;
using ParkingMania.Services.Store;
using ParkingMania.Model;
using ParkingMania.Services;
using System.Collections.Generic;
using ParkingMania.Gui.Hints;
using Ixrivan.Engine.Services.Input;
using ParkingMania.States.Game;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// In-app store window: product buttons, a restore button, extra cars once no-ads is bought,
	/// and a bank button.
	/// </summary>
	public class StoreMenuWindow : MenuWindowWithSubstrate, IDisposable
	{
		ScrollWindow _scroll;
		
		bool _isSomethingBought = false;
		bool _wasInBank = false;
		
		BankButton _bankBtn;
		
		List<StoreImage> _scrollItems = new List<StoreImage>();
		
		StoreImage _restoreImage;
		
		ExtraCarsStoreImage _extraCarsImage;
		
		InAppUIBlocker _blocker = new InAppUIBlocker();
		
		/// <summary>
		/// The products the store sells for good; the coin and ticket packs are in the bank.
		/// </summary>
		static readonly ProductId[] _products = { ProductId.AdsRemoval, ProductId.DoubleCoins, ProductId.MagnifyingGlass };
		
		const int COLUMNS = 3;
		
		/// <summary>
		/// The tiles leave the store's events.
		/// </summary>
		public void Dispose()
		{
			foreach(StoreImage item in _scrollItems)
				item.Dispose();
		}
		
		/// <summary>
		/// The store and its bank button in the top stripe.
		/// </summary>
		public override bool OnLoad()
		{
			base.OnLoad();
			Title = "store";
			_CreateScroll();
			// Purchases reach _OnPurchaseReceived through the purchase receiver.
			Store.Instance.PurchaseReceived += _OnPurchaseReceived;

			// The bank button shows the coins, on the right of the top stripe.
			_bankBtn = new BankButton();
			_upStripe.AddChild(_bankBtn);
			_bankBtn.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
			_bankBtn.Clicked += BankButtonClicked;
			Shown += _Shown;
			Hidden += _Hidden;
			return true;
		}
		
		/// <summary>
		/// Detaches _OnPurchaseReceived, while _CreateScroll attaches _OnBuyButtonClicked and
		/// _OnRestoreButtonClicked.
		/// </summary>
		public override void OnUnload ()
		{
			base.OnUnload();
			
			Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
		}
		
		/// <summary>
		/// Each part is null-checked because it exists only once the scroll is built, and extra
		/// cars only with no-ads.
		/// </summary>
		public override void OnUpdate (GameTime gameTime)
		{
			if (_restoreImage != null)
				_restoreImage.UpdateHidden ();
			if (_extraCarsImage != null)
				_extraCarsImage.UpdateHidden ();
			if (_bankBtn != null)
			{
				_bankBtn.Update (gameTime);
			}
		}
		
		/// <summary>
		/// The prices are asked for each time the store is shown.
		/// </summary>
		void _Shown (Window window)
		{
			Store.Instance.RequestPrices();
		}
		
		/// <summary>
		/// The store hidden, the purchase going on no longer blocks it.
		/// </summary>
		void _Hidden (Window window)
		{
			_blocker.Unblock();
		}
		
		void _CreateScroll()
		{
			_scroll = new ScrollWindow("StoreScroll");
			_scroll.Size = new Vector2(COLUMNS * StoreImage.SIZE.X + (COLUMNS - 1) * MenuPresets.HorizontalScrollOffset,
			                           2 * StoreImage.SIZE.Y + MenuPresets.HorizontalScrollOffset);
			
			foreach(ProductId product in _products)
			{
				_scrollItems.Add (new StoreImage(product));
			}
			
			foreach(StoreImage store in _scrollItems)
				store.BuyButtonClicked += _OnBuyButtonClicked;
			
			_restoreImage = new StoreImage(ProductId.RestorePurcases);
			_restoreImage.BuyButtonClicked += _OnRestoreButtonClicked;
			// Restore is added after the products, so it sits last until extra cars goes in.
			_scrollItems.Add(_restoreImage);
			
			// Extra cars is shown only to players who bought no-ads.
			if(PMApplication.StoreData.RemoveAdsBought)
			{
				_extraCarsImage = new ExtraCarsStoreImage(ProductId.GoldenCar);
				_extraCarsImage.UpdateHidden();
				_extraCarsImage.BuyButtonClicked += _OnBuyButtonClicked;
				// Insert throws past the end: with fewer than 4 items index 4 fails; with exactly
				// 4 it appends.
				if(_scrollItems.Count < 5)
					_scrollItems.Insert(4, _extraCarsImage);
				else
					_scrollItems.Insert(3, _extraCarsImage);
			}
			
			// The tiles fill the rows from the left, COLUMNS to a row.
			for(int i = 0; i < _scrollItems.Count; i++)
			{
				StoreImage item = _scrollItems[i];
				item.UpdateHidden();
				_scroll.AddChild(item);
				item.Position = new Vector2(i % COLUMNS * (StoreImage.SIZE.X + MenuPresets.HorizontalScrollOffset),
				                            i / COLUMNS * (StoreImage.SIZE.Y + MenuPresets.HorizontalScrollOffset));
			}
			
			_workingArea.AddChild(_scroll);
			_scroll.PlaceInCenterOfParent();
		}
		
		/// <summary>
		/// The payment is asked for with the menu blocked until it ends.
		/// </summary>
		void _OnBuyButtonClicked(ProductId id)
		{
			GE.Sound.PlaySfx ("blockout", 0.5f);
			// An unknown id returns before the payment window opens.
			InApp product = Store.Instance.GetProduct(id);
			if(product == null)
				return;
			
			_blocker.Block();
			PlatformServices.Store.RequestPayment(id.ToString());
			PlatformServices.Fuse.RegisterEvent("StartCheckout", "Item", id.ToString(), null);
		}
		
		void _OnRestoreButtonClicked(ProductId id)
		{
			GE.Sound.PlaySfx ("blockout", 0.5f);
			_blocker.Block();
			Store.Instance.RestorePurchases();
			PlatformServices.Fuse.RegisterEvent("RestorePurchases", "Item", id.ToString(), null);
		}

		/// <summary>
		/// Shows the bank; its back button returns here.
		/// </summary>
		void BankButtonClicked (Window window)
		{
			_wasInBank = true;
			RaiseNextMenuButtonClicked(new BankMenuWindow());
		}
		
		/// <summary>
		/// The tiles show their own purchases. No-ads bought, the tiles are emptied and made
		/// again, now with the extra cars.
		/// </summary>
		public void _OnPurchaseReceived(ProductId id)
		{
			_isSomethingBought = true;
			switch(id)
			{
			case ProductId.AdsRemoval:
				if(_extraCarsImage != null)
					return;
				_workingArea.RemoveChild(_scroll);
				foreach(StoreImage store in _scrollItems)
				{
					store.BuyButtonClicked -= _OnBuyButtonClicked;
					store.Dispose();
				}
				
				_scrollItems.Clear();
				_CreateScroll();
				break;
			}
		}
		
		public override Window[][] GuiMenuItems
		{
			get
			{
				return new Window[][] {
						new Window[] { _scroll, _bankBtn }
					};
			}
		}
		
		public override Window GuiMenuItem
		{
			get
			{
				return _bankBtn;
			}
		}
	}
}
