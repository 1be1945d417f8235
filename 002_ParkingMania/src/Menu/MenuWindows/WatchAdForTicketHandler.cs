using System;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Data;
using ParkingMania.Services.Store;
using ParkingMania.Model;
using ParkingMania.Gui.Hints;
using Ixrivan.Engine.Gui.ResourceIntegration;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// Grants one ticket per rewarded video, and unsubscribes once no-ads is bought.
	/// </summary>
	public class WatchAdForTicketHandler : IDisposable
	{
		public WatchAdForTicketHandler (Vector2 ticketButtonPos)
		{
		}
		
		public void Handle()
		{
			// No ad is offered under no-ads or when the ticket count is at its limit.
			if(PlayerProfile.Instance.NoAds)
				return;
			
			if(PlayerProfile.Instance.AvailableTickets >= PlayerProfile.Instance.Tickets)
				return;
			
			IoC.Resolve<IWindowsQueue>().ShowModalWindowImmediately<WatchAdForTicketsModalWindow>();
		}
		
		/// <summary>
		/// Pair each call with Unsubscribe; every extra call adds one more ticket per video.
		/// </summary>
		public void Subsrcribe()
		{
			IoC.Resolve<Fuse> ().RewardedVideoWatched += OnRewardedVideoWatched;
			PurchaseReceiver.Instance.Subscribe(_OnPurchaseReceived);
		}

		public void Unsubscribe()
		{
			IoC.Resolve<Fuse> ().RewardedVideoWatched -= OnRewardedVideoWatched;
			PurchaseReceiver.Instance.Unsubscribe(_OnPurchaseReceived);
		}

		void _OnRewardedVideoWatched()
		{
			// Gives the ticket 2 seconds after the video.
			IoC.Resolve<Timeout>().AfterTimeout(2f, OnRewardedVideoWatched);
		}

		void _OnPurchaseReceived(ProductId id)
		{
			// After no-ads, videos stop granting tickets.
			if(id == ProductId.ButtonNoAds)
				Unsubscribe();
		}

		public void Dispose ()
		{

		}

		private void _CloseCallback(ClosableModalWindow w)
		{
		}
		
		/// <summary>
		/// Static: it touches the profile only, not this handler.
		/// </summary>
		static void OnRewardedVideoWatched()
		{
			PlayerProfile.Instance.AvailableTickets++;
		}
	}
}
