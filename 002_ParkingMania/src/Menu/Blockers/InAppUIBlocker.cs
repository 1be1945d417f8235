using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Platform;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.Blockers
{

	/// <summary>
	/// Covers the main and game-over menus with a high-priority button during in-app purchases.
	/// Block when a payment or a restore starts: the block goes when the store tells it has
	/// ended, and a payment that failed says so.
	/// </summary>
	internal class InAppUIBlocker : IBlocker, IGuiMenu
	{
		Button _blockerWindow;
		
		bool _isBlocked;
		
		public InAppUIBlocker()
		{
		}
		
		public override void Block()
		{
			PlatformServices.Store.TransactionFailed += _OnTransactionFailed;
			PlatformServices.Store.PaymentFinished += _OnPaymentFinished;
			PlatformServices.Store.RestorePurchasesFinished += Unblock;
			// Reuses the button once created.
			if(_blockerWindow != null)
			{
				GE.UiSystem.CurrentRoot.AddModalWindow(_blockerWindow, true);
				_isBlocked = true;
				return;
			}
			
			_blockerWindow = new InAppUIBlockerWindow();
			_blockerWindow.Released += _OnBlockerWindowClicked;
			GE.UiSystem.CurrentRoot.AddModalWindow(_blockerWindow, true);
			
			_isBlocked = true;
		}
		
		/// <summary>
		/// Takes the button away if it exists; the flag is cleared either way.
		/// </summary>
		public override void Unblock()
		{
			if(_blockerWindow != null)
			{
				_HideBlockerWindow();
			}
			
			_isBlocked = false;
		}
		
		
		/// <summary>
		/// A tap takes the blocker away and raises BlockRemovedManually.
		/// </summary>
		void _OnBlockerWindowClicked(ButtonBase button)
		{
			_HideBlockerWindow();
			
			base.RaiseBlockRemovedManually();
		}
		
		void _HideBlockerWindow()
		{
			PlatformServices.Store.TransactionFailed -= _OnTransactionFailed;
			PlatformServices.Store.PaymentFinished -= _OnPaymentFinished;
			PlatformServices.Store.RestorePurchasesFinished -= Unblock;
			// Hides only while blocked, so a second call does nothing.
			if(!_isBlocked)
				return;
			
            _blockerWindow.Hide();
			GE.UiSystem.CurrentRoot.RemoveModalWindow(_blockerWindow);
			
            _isBlocked = false;
		}
		
		void _OnPaymentFinished(string productId)
		{
			Unblock();
		}
		
		/// <summary>
		/// The failure stays shown until it is tapped.
		/// </summary>
		void _OnTransactionFailed(StoreError error)
		{
			var message = new BlockerWindow(LocalizationService.GetText("purchase_failed"));
			message.SetCloseOnTap();
			LayoutManager.Instance.AddWindow(message);
		}
		
		#region Implementation of IGuiMenu

		Window[][] IGuiMenu.GuiMenuItems
		{
			get
			{
				return new Window[][]
				{
					new Window[]{_blockerWindow},
				};
			}
		}

		Window IGuiMenuBase.GuiMenuItem 
		{
			// Null, so no single item is selected by default.
			get {return null;}
		}
		
		/// <summary>
		/// Back waits while the purchase is on.
		/// </summary>
		bool IBackKeyHandler.OnBackKeyPressed()
		{
			return _isBlocked;
		}
		#endregion
	}
}
