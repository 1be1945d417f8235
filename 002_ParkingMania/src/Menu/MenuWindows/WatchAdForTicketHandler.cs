using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.Blockers;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.Data;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Grants one ticket per rewarded video, and unsubscribes once no-ads is bought.
	/// </summary>
	public partial class WatchAdForTicketHandler : IDisposable
	{
		/// <summary>
		/// The ad zone of the video that gives a ticket.
		/// </summary>
		private const string AD_ZONE = "zone_video_reward_ticket";

		private readonly Vector2 _ticketButtonPos;
		private WatchAdForTicketWindow _window;
		private InAppUIBlocker _blocker = new InAppUIBlocker();

		public WatchAdForTicketHandler (Vector2 ticketButtonPos)
		{
			_ticketButtonPos = ticketButtonPos;
		}
		
		/// <summary>
		/// Offers tickets, bought or for an ad; nothing is offered under no-ads.
		/// </summary>
		public void Handle()
		{
			if(PMApplication.StoreData.RemoveAdsBought)
				return;
			
			_window = new WatchAdForTicketWindow();
			_window.WindowClosed += _CloseCallback;
			_window.AdsButtonClicked += _OnAdsButtonClicked;
			_window.BuyTicketsButtonClicked += _OnBuyTicketsButtonClicked;
			LayoutManager.Instance.AddWindow(_window);
		}
		
		/// <summary>
		/// Pair each call with Unsubscribe; every extra call adds one more ticket per video.
		/// </summary>
		public void Subscribe()
		{
			PlatformServices.Fuse.RewardedVideoWatched += _OnRewardedVideoWatched;
			Store.Instance.PurchaseReceived += _OnPurchaseReceived;
		}

		public void Unsubscribe()
		{
			PlatformServices.Fuse.RewardedVideoWatched -= _OnRewardedVideoWatched;
			Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
		}

		void _OnRewardedVideoWatched(string zone)
		{
			if (zone != AD_ZONE)
				return;
			// Gives the ticket 2 seconds after the video.
			GE.SchedulerService.Add(TimeSpan.FromSeconds(2), OnRewardedVideoWatched);
		}

		void _OnPurchaseReceived(ProductId id)
		{
			// After no-ads, videos stop granting tickets.
			if(id == ProductId.AdsRemoval)
				Unsubscribe();
		}

		void _OnAdsButtonClicked()
		{
			PlatformServices.Fuse.DisplayAdForZone(AD_ZONE);
		}

		/// <summary>
		/// The ticket pack is paid for through the store.
		/// </summary>
		void _OnBuyTicketsButtonClicked()
		{
			_blocker.Block();
			PlatformServices.Store.RequestPayment(ProductId.TicketPack.ToString());
		}

		public void Dispose ()
		{
			if (_window != null)
				_window.Close();
		}

		/// <summary>
		/// The window's buttons tell the handler after it closes, so they stay listened to.
		/// </summary>
		private void _CloseCallback(ClosableModalWindow w)
		{
			_window.WindowClosed -= _CloseCallback;
			_window.Dispose();
			_window = null;
		}
		
		/// <summary>
		/// Static: it touches the bank only, not this handler.
		/// </summary>
		static void OnRewardedVideoWatched()
		{
			PMApplication.StoreData.Tickets++;
			PMApplication.GameStats.TotalTicketsEarned++;
		}
	}
}
