using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Audio;
using Ixrivan.Engine.Services.GfxDevice;
using Ixrivan.Engine.Animations.Tweening;
using ParkingMania.Services.Data;
using ParkingMania.Services.Store;
using ParkingMania.Model;
using ParkingMania.Services;
using ParkingMania.Logic;
using System.Collections.Generic;
using ParkingMania.Gui.Hints;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Gui.ResourceIntegration;
using ParkingMania.States.Game;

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
		
		/// <summary>
		/// After a visit to the bank the bank button leaves the GUI and the store menu is entered
		/// again; otherwise the current scene is re-entered.
		/// </summary>
		public void Dispose()
		{
			if (_wasInBank) 
			{
				IoC.Resolve<IMenu>().RemoveMenuItemFromGui (_bankBtn);
				IoC.Resolve<IMenu>().EnterMenu (MenuScene.StoreMenu);
			} 
			else
			{
				MenuScene prev = IoC.Resolve<IMenu> ().CurrentMenu;
				IoC.Resolve<IMenu> ().EnterMenu (prev);
			}
		}
		
		/// <summary>
		/// Detaches _OnPurchaseReceived, while _CreateScroll attaches _OnBuyButtonClicked and
		/// _OnRestoreButtonClicked.
		/// </summary>
		public override void OnUnload ()
		{
			base.OnUnload();
			
			foreach(StoreImage item in _scrollItems)
				item.IsBought -= _OnPurchaseReceived;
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
		
		void _Shown (Window window)
		{
			if(_bankBtn == null)
				return;
			
			TouchDispatcher.SkipEventForElement (_bankBtn);
		}
		
		void _Hidden (Window window)
		{
			TouchDispatcher.UnskipEventForElement (_bankBtn);
		}
		
		void _CreateScroll()
		{
			// Tile height is the virtual height less five back-button offsets, split in four.
			Rectangle boosterLayout = new Rectangle((int)MenuPresets.BackButtonOffset,
			                                        (int)MenuPresets.CarShopButtonOffset,
			                                        MenuPresets.ImageWidth,
			                                        (IoC.Resolve<IGraphicsDevice>().VirtualHeight - (int)MenuPresets.BackButtonOffset * 5) / 4);
			
			_scroll = new ScrollWindow(new Rectangle(0,
			                                         0,
			                                         IoC.Resolve<IGraphicsDevice>().VirtualWidth,
			                                         (int)(IoC.Resolve<IGraphicsDevice>().VirtualHeight -
			                                           BackButton.Height)));
			
			
			foreach(UserProduct product in PlayerProfile.Instance.ProductsShopList)
			{
				_scrollItems.Add (new StoreImage(product.ProductID));
			}
			
			foreach(StoreImage store in _scrollItems)
				store.IsBought += _OnBuyButtonClicked;
			
			_restoreImage = new StoreImage(ProductId.ButtonRestore);
			_restoreImage.UpdateIsShown();
			_restoreImage.IsBought += _OnRestoreButtonClicked;
			// Restore is added after the products, so it sits last until extra cars goes in.
			_scrollItems.Add(_restoreImage);
			
			// Extra cars is shown only to players who bought no-ads.
			if(PlayerProfile.Instance.GetProduct(ProductId.ButtonNoAds).Bought)
			{
				_extraCarsImage = new ExtraCarsStoreImage(ProductId.ButtonExtraCars, boosterLayout);
				_extraCarsImage.UpdateHidden();
				_extraCarsImage.IsBought += _OnBuyButtonClicked;
				// Insert throws past the end: with fewer than 4 items index 4 fails; with exactly
				// 4 it appends.
				if(_scrollItems.Count < 5)
					_scrollItems.Insert(4, _extraCarsImage);
				else
					_scrollItems.Insert(3, _extraCarsImage);
			}
			
			EventDispatcher eventInfo = new EventDispatcher ();
			eventInfo.AddStringParameter (GAEvent.PARAM_FROM, Win.Uid);
			GA.Instance.PostLogEvent (GAEvent.EVENT_LEAVE, eventInfo);
			
			// Restore and extra cars use the same rectangle near the bottom of the screen, a third
			// of the substrate wide less two offsets.
			Rectangle restoreLayout = new Rectangle((int)MenuPresets.BackButtonOffset,
			                                   		(int)(IoC.Resolve<IGraphicsDevice>().VirtualHeight - (int)MenuPresets.CarShopButtonOffset),
			                                        MenuPresets.SubstrateWidth/3 - 2 * (int)MenuPresets.CarShopButtonOffset,
			                                        MenuPresets.RestoreButtonHeight);

			Rectangle extracarsLayout = new Rectangle((int)MenuPresets.BackButtonOffset,
			                                   		(int)(IoC.Resolve<IGraphicsDevice>().VirtualHeight - (int)MenuPresets.CarShopButtonOffset),
			                                        MenuPresets.SubstrateWidth/3 - 2 * (int)MenuPresets.CarShopButtonOffset,
			                                        MenuPresets.RestoreButtonHeight);
			
			_restoreImage.OnWindowCreate(new AtlasImage("restore_n.png", restoreLayout), new AtlasImage("restore_p.png", restoreLayout));
			
			if(_extraCarsImage != null)
				_extraCarsImage.OnWindowCreate(new AtlasImage("moscow_n.png", extracarsLayout),
				                               new AtlasImage("moscow_p.png", extracarsLayout));
			
			foreach(StoreImage item in _scrollItems)
					_scroll.AddItem(item);
			
			Win.AddChild(_scroll);
			// Purchases reach _OnPurchaseReceived through the purchase receiver.
			PurchaseReceiver.Instance.Subscribe(_OnPurchaseReceived);

			// The bank button starts at the bottom edge of the virtual screen.
			_bankBtn = new BankButton(new Rectangle(0, IoC.Resolve<IGraphicsDevice>().VirtualHeight, 
			                                        IoC.Resolve<IGraphicsDevice>().VirtualWidth, 
			                                        (int)(IoC.Resolve<IGraphicsDevice>().VirtualHeight -
			                                       	IoC.Resolve<IGraphicsDevice>().VirtualHeight * 
			                                       	MenuPresets.StickerButtonSize)));
			_bankBtn.Clicked += BankButtonClicked;
			
			// Touch skips the bank button from creation until _Hidden clears it.
			TouchDispatcher.SkipEventForElement (_bankBtn);
		}
		
		void _OnBuyButtonClicked(ProductId id)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			// An unknown id returns before the payment window opens.
			Product product = (Product)PlayerProfile.Instance.GetProduct(id);
			if(product == null)
				return;
			
			MenuInAppWindow win = IoC.Resolve<IWindowsQueue>().ShowModalWindow<MenuInAppWindow>();
			// Payment is requested only when the modal window fires its callback.
			win.Callback = (() => IoC.Resolve<IStore>().RequestPayment(product.ID.ToString()));
			
			EventDispatcher eventInfo = new EventDispatcher();
			eventInfo.AddStringParameter(GAEvent.PARAM_FROM, Uid);
			eventInfo.AddStringParameter(GAEvent.PARAM_ITEM, product.ID.ToString());
			GA.Instance.PostLogEvent(GAEvent.EVENT_START_CHECKOUT, eventInfo);
		}
		
		void _OnBuyLocal(ProductId id)
		{
			// Herbie also opens the unlock-car window before the local purchase.
			if(id == ProductId.ButtonHerbie)
			{
				IoC.Resolve<IWindowsQueue>().ShowWindow<UnlockCarWindow>();
			}
			PlayerProfile.Instance.PurchaseProductLocal(id);
		}
		
		void _OnRestoreButtonClicked(ProductId id)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			MenuInAppWindow win = IoC.Resolve<IWindowsQueue>().ShowModalWindow<MenuInAppWindow>();
			win.Callback = (Store.Instance.RestorePurchases);

			EventDispatcher eventInfo = new EventDispatcher();
			eventInfo.AddStringParameter(GAEvent.PARAM_FROM, Uid);
			eventInfo.AddStringParameter(GAEvent.PARAM_ITEM, id.ToString());
			GA.Instance.PostLogEvent(GAEvent.USER_WANT_TO_RESTORE_PURCHASES, eventInfo);
		}

		/// <summary>
		/// Enters the store scene and then returns to the scene current before it.
		/// </summary>
		void BankButtonClicked (Window window)
		{
			GA.Instance.PostLogEvent (GAEvent.USER_ENTERS_BANK_FROM_SHOP);
			_wasInBank = true;
			
			MenuScene prev = IoC.Resolve<IMenu> ().CurrentMenu;
			IoC.Resolve<IMenu> ().EnterMenu (MenuScene.StoreMenu);
			IoC.Resolve<IMenu> ().EnterMenu (prev);
		}
		
		/// <summary>
		/// Marks the product bought, then empties the scroll and the item list.
		/// </summary>
		public void _OnPurchaseReceived(ProductId id)
		{
			((Product)PlayerProfile.Instance.GetProduct(id)).Bought = true;
			_scroll.Clear();
			foreach(StoreImage store in _scrollItems)
			{
				store.IsBought -= _OnPurchaseReceived;
				_scroll.RemoveItem(store);
			}
			
			_scrollItems.Clear();

			if(_bankBtn != null && _wasInBank)
			{
				IoC.Resolve<IMenu>().RemoveMenuItemFromGui (_bankBtn);
			}
			
			switch(id)
			{
			// No-ads removes the store menu and locks the no-ads buttons, returning before
			// _isSomethingBought is set.
			case ProductId.ButtonNoAds:
				IoC.Resolve<IMenu>().RemoveMenu(MenuScene.StoreMenu);
				UnlockNoAdsBase.LockNoAdsButtons();
				return;
			// Herbie removes the store menu and still counts as a purchase.
			case ProductId.ButtonHerbie:
				IoC.Resolve<IMenu>().RemoveMenu(MenuScene.StoreMenu);
				break;
			}
			
			_isSomethingBought = true;
		}
		
		public override Window[][] GuiMenuItems
		{
			get
			{
				return new Window[][] {
						new Window[] { _scroll, Substrate.BackButton }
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
