using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Services.Logger;
using Ixrivan.Engine.Services.Schedule;
using Ixrivan.Engine.Services.StoreChest;
using Ixrivan.Engine.Util;
using Microsoft.Xna.Framework;
using ParkingMania.Globals.AnalyticsEvents;
using ParkingMania.Services.Analytics;
using ParkingMania.Services;
using ParkingMania.Services.Audio;
using ParkingMania.Services.Economy;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Particles;
using ParkingMania.Services.Store;
using ParkingMania.Services.Timers.NormalSpeed;

namespace ParkingMania.Menu.MenuWindows
{
	//================================================================================
	public class LotteryWindow : ClosableModalWindow, IDisposable
	{
		/// <summary>
		/// A scratch-card lottery window; tickets can be bought, earned from an ad, or free.
		/// </summary>
		private void _CreateShineWnd()
		{
		}

		//================================================================================
		private void _CreateStartWindow()
		{
		}

		//================================================================================
		private void _CreateButtonsWnd()
		{
		}

		//================================================================================
		public void _OnBackButtonClicked(Window window)
		{
		}

		//================================================================================
		private void _OnBuyTicketButtonClicked(Window window)
		{
		}

		//================================================================================
		private void _OnTryAgainButtonClicked(Window sender)
		{
		}

		//================================================================================
		private void _NewLotteryTicket()
		{
		}

		//================================================================================
		private void _OnLotteryRewardGiven()
		{
		}

		//================================================================================
		private void _DisposeLotteryTicket()
		{
		}

		#region IDisposable Members

		//================================================================================
		public void Dispose()
		{
			// The ticket owns its scratch images and particles, so they are released through it.
			_DisposeLotteryTicket();
		}

		private Window _buttonsWnd;
		private Window _startWnd;
		private Window _shineWnd;
		private TicketButton _ticketButton;
		private LotteryTicket _lotteryTicket;
		private SlicedButton _tryAgainBtn;
		private WatchAdForTicketHandler _watchAdHandler;
		/// <summary>
		/// True when the current ticket costs nothing.
		/// </summary>
		bool _isFree;

		#endregion

		/// <summary>
		/// One ticket holding several scratch areas, each with its own reward.
		/// </summary>
		private class LotteryTicket : Image, IDisposable
		{
			/// <summary>
			/// With scratchable false the areas cannot be scratched, which suits a display-only
			/// ticket.
			/// </summary>
			public LotteryTicket(bool scratchable)
				: base("lottery_ticket")
			{
			}

			/// <summary>
			/// Raised once the reward has finished moving into place.
			/// </summary>
			public event Action RewardGiven = delegate { };

			public void ShowHelp()
			{
			}

			public void HideReward()
			{
			}

			//================================================================================
			public void Dispose()
			{
			}

			//================================================================================
			private void _AddScratchImage(bool scratchable, float x, float y, MultiplayerReward reward)
			{
			}

			//================================================================================
			private void _OnScratchStarted(ScratchImage sender)
			{
			}

			//================================================================================
			private void _OnScratchFinished(ScratchImage sender, MultiplayerReward reward)
			{
			}

			//================================================================================
			private void _OnRewardMovedFinished(Window img, RewardType rewardType)
			{
			}

			private Label _help;
			private List<ScratchImage> _images;
			private Window _rewardWnd;
			private TileWindow _shadow;
			/// <summary>
			/// Particle effect played when a reward is revealed.
			/// </summary>
			private ParticlesLottery _particles;
		}

		/// <summary>
		/// One 248×156 scratch area over a reward image.
		/// </summary>
		private class ScratchImage : Window, IDisposable
		{
			public ScratchImage(bool scratchable, MultiplayerReward reward)
				: base(248, 156)
			{
			}

			/// <summary>
			/// Raised on the first touch, so the help text can be hidden.
			/// </summary>
			public event Action<ScratchImage> ScratchStarted = delegate { };
			/// <summary>
			/// Carries the reward so the ticket can grant it without keeping a separate list.
			/// </summary>
			public event Action<ScratchImage, MultiplayerReward> ScratchFinished = delegate { };

			public Image RewardImage { get; private set; }

			//================================================================================
			public void Dispose()
			{
			}

			//================================================================================
			public void Reveal()
			{
			}

			//================================================================================
			private void _OnShieldTouchEvent(Window sender, Touch touch)
			{
			}

			//================================================================================
			private void _OnCatTouchEvent(Window sender, Touch touch)
			{
			}

			//================================================================================
			private void _OnGiftScaledUp()
			{
			}

			private Image _shield;
			private Image _star;
			private MultiplayerReward _reward;
		}
	}
	//================================================================================
}
