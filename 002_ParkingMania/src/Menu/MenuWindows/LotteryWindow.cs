/*
 * Runs the scratch-card lottery in a modal window. It opens on a ticket to look at with a buy
 * button, free the first time as the preferences record and paid in tickets after that; buying
 * puts a scratchable LotteryTicket in its place. The ticket has one ScratchImage per reward of
 * GCS.MPRewards in random order. The first area scratched past half its shield gives its reward,
 * reveals the others, plays particles and flies the reward to the middle. When that flight ends,
 * the window shows a try again button. A TicketButton in the corner shows the ticket balance and
 * offers tickets for an ad; closing the window disposes it all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Economy;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Particles;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
	//================================================================================
	/// <summary>
	/// A scratch-card lottery window; tickets can be bought, earned from an ad, or free.
	/// </summary>
	public class LotteryWindow : ClosableModalWindow, IDisposable
	{
		private const float BKG_ALPHA = 0.8f;
		private static readonly Vector2 BUTTON_SIZE = new Vector2(520, 150);
		private static readonly Vector2 SHINE_SIZE = new Vector2(900, 900);

		/// <summary>
		/// The shine behind a ticket to look at, the buy and back buttons, and the
		/// tickets of the bank; the first ticket is free.
		/// </summary>
		public LotteryWindow()
			: base("LotteryWindow", BKG_ALPHA)
		{
			// Read once per window; the first buy clears it here and in the preferences.
			_isFree = PMApplication.Preferences.IsFirstTimeLottery;
			_CreateShineWnd();
			_CreateStartWindow();
			_CreateButtonsWnd();
			_ticketButton = new TicketButton();
			AddChild(_ticketButton);
			// The ticket button sits in the top right corner, a main-menu offset in from both
			// edges.
			_ticketButton.SetPosition(MenuPresets.MainMenuButtonsOffset, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Right, WindowVAlign.Top);
			// The ticket button offers tickets for an ad while the lottery is open.
			_watchAdHandler = new WatchAdForTicketHandler(_ticketButton.Position);
			// Dispose undoes this with Unsubscribe and then Dispose.
			_watchAdHandler.Subscribe();
			// A press on the ticket button goes to the ad handler rather than to a shop.
			_ticketButton.Clicked += _ => _watchAdHandler.Handle();
			// The window is made again each time it opens: closed, it lets go of its ticket.
			WindowClosed += _ => Dispose();
		}

		/// <summary>
		/// A lottery ticket's price in tickets, from the game's configuration.
		/// </summary>
		public static int TicketPrice { get { return GameConfigParam.GetInt("LOTTERY_TICKET_COST").internalVal; } }

		private void _CreateShineWnd()
		{
			// The field is typed as Window, so the next line casts it to Image to set FixedSize.
			_shineWnd = new Image("lottery/shine.png");
			((Image)_shineWnd).FixedSize = SHINE_SIZE;
			AddChild(_shineWnd);
			// The shine is centred on the window and does not move later.
			_shineWnd.PlaceInCenterOfParent();
		}


		//================================================================================
		private void _CreateStartWindow()
		{
			_startWnd = new Window("Start");
			// The start window takes the full window size, so the ticket centred in it is centred
			// on the screen window.
			_startWnd.Size = Size;
			AddChild(_startWnd);
			var title = new Label(MenuPresets.Font28, "lottery");
			title.NormalTextColor = MenuPresets.BankImageColor;
			_startWnd.AddChild(title);
			title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
			// false makes its shields unscratchable, since the shield's IsErasable follows this
			// flag.
			var ticket = new LotteryTicket(false);
			_startWnd.AddChild(ticket);
			ticket.PlaceInCenterOfParent();
		}

		//================================================================================
		/// <summary>
		/// The buy button, free the first time, or try again once a ticket is scratched, beside
		/// the back button.
		/// </summary>
		private void _CreateButtonsWnd()
		{
			_buttonsWnd = new Window("Buttons");
			// Room for two buttons side by side plus one title offset between them: 2 × 520 +
			// offset wide, 150 high.
			_buttonsWnd.Size = new Vector2(2 * BUTTON_SIZE.X + MenuPresets.ButtonsTitleOffset, BUTTON_SIZE.Y);
			AddChild(_buttonsWnd);
			_buttonsWnd.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
			// The buy button is on the right; its text is the free key the first time, otherwise
			// "lottery_buy" formatted with the ticket price.
			_buyBtn = _CreateButton(_isFree ? "lottery_free" : string.Format(LocalizationService.GetText("lottery_buy"), TicketPrice),
			                        MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, WindowHAlign.Right);
			_buyBtn.Clicked += _OnBuyTicketButtonClicked;
			// Try again takes the same right slot as buy and stays hidden until a reward is given.
			_tryAgainBtn = _CreateButton(string.Format(LocalizationService.GetText("lottery_try_again"), TicketPrice),
			                             MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, WindowHAlign.Right);
			_tryAgainBtn.Clicked += _OnTryAgainButtonClicked;
			_tryAgainBtn.Hide();
			// The back button is on the left, and its handler is the only one that closes the
			// window.
			var backBtn = _CreateButton("back", MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor, WindowHAlign.Left);
			backBtn.Clicked += _OnBackButtonClicked;
		}

		private SlicedButton _buyBtn;

		private SlicedButton _CreateButton(string text, Color normalColor, Color pressedColor, WindowHAlign hAlign)
		{
			var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font28);
			button.HorizontalAlignment = HorizontalAlignment.Center;
			button.VerticalAlignment = VerticalAlignment.Center;
			button.NormalTextColor = Color.White;
			_buttonsWnd.AddChild(button);
			button.SetPosition(0, 0, hAlign, WindowVAlign.Top);
			return button;
		}

		//================================================================================
		public void _OnBackButtonClicked(Window window)
		{
			Close();
		}

		//================================================================================
		/// <summary>
		/// The free ticket, or one paid in tickets; too few tickets are told.
		/// </summary>
		private void _OnBuyTicketButtonClicked(Window window)
		{
			// The free ticket skips the balance check, and the flag is cleared in the preferences
			// as well so later windows start with the paid button.
			if (_isFree)
			{
				_isFree = false;
				PMApplication.Preferences.IsFirstTimeLottery = false;
				_NewLotteryTicket();
				return;
			}
			var bank = PMApplication.StoreData;
			// When short, the missing count is passed on: price 5 with 2 tickets in the bank asks
			// for 3 more, and no ticket is made.
			if (bank.Tickets < TicketPrice)
			{
				var notEnough = new NotEnoughTicketsWindow();
				notEnough.Setup(TicketPrice - bank.Tickets, NotEnoughThingToBuyType.Lottery);
				LayoutManager.Instance.AddWindow(notEnough);
				return;
			}
			// The price is taken from the bank before the new ticket is made.
			bank.Tickets -= TicketPrice;
			_NewLotteryTicket();
		}

		//================================================================================
		private void _OnTryAgainButtonClicked(Window sender)
		{
			// Try again goes through the same path as buy; the free flag is already false by then,
			// so it is always paid.
			_OnBuyTicketButtonClicked(sender);
		}

		//================================================================================
		/// <summary>
		/// A ticket to scratch in place of the one to look at; the first one shows its help.
		/// </summary>
		private void _NewLotteryTicket()
		{
			// Any earlier ticket is removed and disposed before the new one is added.
			_DisposeLotteryTicket();
			_startWnd.Hide();
			// The buttons stay hidden until the reward's flight ends and RewardGiven brings them
			// back.
			_buttonsWnd.Hide();
			_lotteryTicket = new LotteryTicket(true);
			_lotteryTicket.RewardGiven += _OnLotteryRewardGiven;
			AddChild(_lotteryTicket);
			_lotteryTicket.PlaceInCenterOfParent();
			// The help shows until the first scratch on any area starts.
			_lotteryTicket.ShowHelp();
			// Keeps the ticket button above the new ticket, which was added after it.
			_ticketButton.BringToFront();
		}

		//================================================================================
		private void _OnLotteryRewardGiven()
		{
			// From now on the right slot shows try again instead of buy.
			_buyBtn.Hide();
			_tryAgainBtn.Show();
			_buttonsWnd.Show();
			// Brings the buttons above the ticket, which was added after them.
			_buttonsWnd.BringToFront();
		}

		//================================================================================
		private void _DisposeLotteryTicket()
		{
			// Calling with no ticket does nothing, so Dispose can run before any ticket was
			// bought.
			if (_lotteryTicket == null)
				return;
			// The handler is removed before the ticket is disposed, so a late event cannot reach
			// the window.
			_lotteryTicket.RewardGiven -= _OnLotteryRewardGiven;
			RemoveChild(_lotteryTicket);
			_lotteryTicket.Dispose();
			_lotteryTicket = null;
		}

		#region IDisposable Members

		//================================================================================
		public void Dispose()
		{
			// Runs from WindowClosed when the window closes.
			_DisposeLotteryTicket();
			_watchAdHandler.Unsubscribe();
			_watchAdHandler.Dispose();
			_ticketButton.Dispose();
		}

		private Window _buttonsWnd;
		private Window _startWnd;
		private Window _shineWnd;
		private TicketButton _ticketButton;
		private LotteryTicket _lotteryTicket;
		private SlicedButton _tryAgainBtn;
		private WatchAdForTicketHandler _watchAdHandler;
		bool _isFree;

		#endregion

		private class LotteryTicket : Image, IDisposable
		{
			public LotteryTicket(bool scratchable)
				: base("lottery_ticket")
			{
				FixedSize = TICKET_SIZE;
				_images = new List<ScratchImage>();
				// One entry per reward index from 0 to RewardsNum - 1, shuffled by sorting on a
				// random key; four rewards give four areas.
				var rewards = Enumerable.Range(0, GCS.MPRewards.RewardsNum).Select(GCS.MPRewards.GetReward).OrderBy(r => _random.Next()).ToList();
				// Each reward gets an equal slot: a 1000-wide ticket with four rewards gives a
				// step of 250.
				var step = Width / rewards.Count;
				// Each 248-wide area is centred in its slot, (250 - 248) / 2 = 1 unit in, and its
				// top is at 460 - 156 - 60 = 244.
				for (int i = 0; i < rewards.Count; i++)
					_AddScratchImage(scratchable, step * i + (step - ScratchImage.SCRATCH_SIZE.X) / 2, Height - ScratchImage.SCRATCH_SIZE.Y - SCRATCH_OFFSET, rewards[i]);
				_help = new Label(MenuPresets.Font28, "lottery_help");
				_help.NormalTextColor = MenuPresets.DarkFontColor;
				AddChild(_help);
				_help.SetPosition(0, SCRATCH_OFFSET, WindowHAlign.Center, WindowVAlign.Top);
				// The help is hidden until ShowHelp, so the ticket to look at never shows it.
				_help.Hide();
			}

			private static readonly Vector2 TICKET_SIZE = new Vector2(1000, 460);
			private const float SCRATCH_OFFSET = 60;
			private static readonly Random _random = new Random();

			public event Action RewardGiven = delegate { };

			public void ShowHelp()
			{
				_help.Show();
			}

			public void HideReward()
			{
				if (_rewardWnd != null)
					_rewardWnd.Hide();
			}

			/// <summary>
			/// The reward won, once given.
			/// </summary>
			public MultiplayerReward Reward { get; private set; }

			//================================================================================
			public void Dispose()
			{
				// Each area is unsubscribed and disposed.
				foreach (var image in _images)
				{
					image.ScratchStarted -= _OnScratchStarted;
					image.ScratchFinished -= _OnScratchFinished;
					image.Dispose();
				}
				// Particles exist only after a reward was won.
				if (_particles != null)
					_particles.Dispose();
			}

			//================================================================================
			private void _AddScratchImage(bool scratchable, float x, float y, MultiplayerReward reward)
			{
				var image = new ScratchImage(scratchable, reward);
				image.Position = new Vector2(x, y);
				image.ScratchStarted += _OnScratchStarted;
				image.ScratchFinished += _OnScratchFinished;
				AddChild(image);
				_images.Add(image);
			}

			//================================================================================
			private void _OnScratchStarted(ScratchImage sender)
			{
				_help.Hide();
			}

			//================================================================================
			/// <summary>
			/// The first area scratched wins: its reward is given and flies to the ticket's
			/// middle, the others show what they held.
			/// </summary>
			private void _OnScratchFinished(ScratchImage sender, MultiplayerReward reward)
			{
				// Once a reward is set, later finishes are ignored, so one ticket gives one
				// reward.
				if (Reward != null)
					return;
				Reward = reward;
				// The reward is given before any of the animation starts.
				reward.Give();
				// Golden tickets fall over the whole lottery window, above its darkened background.
				_particles = new ParticlesLottery();
				_particles.Init();
				AddRenderNode(_particles.Node);
				// Setting the node to minus the ticket's position puts its origin at the window's
				// corner, not the ticket's.
				_particles.Node.Position = -Position;
				_particles.Start();
				foreach (var image in _images)
				{
					// The winning area already revealed itself before raising the event, so only
					// the others are revealed here.
					if (image != sender)
						image.Reveal();
				}
				_rewardWnd = reward.RewardImage;
				_rewardWnd.Scale = reward.StartScale;
				AddChild(_rewardWnd);
				// The reward starts over the scratched area at StartScale.
				_rewardWnd.Position = sender.Position;
				var description = new Label(MenuPresets.Font28, reward.Description);
				description.NormalTextColor = MenuPresets.DarkFontColor;
				AddChild(description);
				description.SetPosition(0, SCRATCH_OFFSET, WindowHAlign.Center, WindowVAlign.Top);
				// x centres the reward at its final size: a 200-wide image at FinishScale 1.5 on a
				// 1000-wide ticket gives (1000 - 300) / 2 = 350; y is 30, half an offset, below
				// the description.
				var target = new Vector2((Width - _rewardWnd.Width * reward.FinishScale) / 2, description.Bottom + SCRATCH_OFFSET / 2);
				// The reward lands on its shadow, under everything else on the ticket.
				_shadow = new TileWindow("lottery/shadow.png");
				AddChild(_shadow);
				_shadow.SendToBack();
				// The shadow sits 12 units right of and below the target.
				_shadow.Position = target + new Vector2(SHADOW_OFFSET, SHADOW_OFFSET);
				_rewardWnd.RunAnimationAction(new ScaleTo(REWARD_MOVE_TIME, reward.FinishScale));
				// The scale and the move both take 0.6 s; only the move's callback reports the
				// end.
				_rewardWnd.RunAnimationAction(new MoveToEasing(_rewardWnd, target, REWARD_MOVE_TIME, () => _OnRewardMovedFinished(_rewardWnd, reward.Type)));
			}

			private const float REWARD_MOVE_TIME = 0.6f;
			private const float SHADOW_OFFSET = 12;

			//================================================================================
			private void _OnRewardMovedFinished(Window img, RewardType rewardType)
			{
				// RewardGiven is raised when the flight ends, not when the reward was given.
				RewardGiven();
			}

			private Label _help;
			private List<ScratchImage> _images;
			private Window _rewardWnd;
			private TileWindow _shadow;
			private ParticlesLottery _particles;
		}

		private class ScratchImage : Window, IDisposable
		{
			public static readonly Vector2 SCRATCH_SIZE = new Vector2(248, 156);

			public ScratchImage(bool scratchable, MultiplayerReward reward)
				: base("ScratchImage")
			{
				Size = SCRATCH_SIZE;
				_reward = reward;
				_star = new Image("lottery/star.png");
				_star.FixedSize = Size;
				AddChild(_star);
				_star.Hide();
				// The area shows the reward's picture, centred, under the shield.
				RewardImage = reward.RewardImage;
				// The reward picture takes touches so a revealed reward can jump when tapped.
				RewardImage.IsHandlingInput = true;
				RewardImage.TouchEvent += _OnRewardImageTouchEvent;
				AddChild(RewardImage);
				RewardImage.PlaceInCenterOfParent();
				// The shield is erased with a radius of 30.
				_shield = new ErasableImage("lottery/shield.png", ERASE_RADIUS, GE.Game.GraphicsDevice);
				_shield.FixedSize = Size;
				((ErasableImage)_shield).IsErasable = scratchable;
				((ErasableImage)_shield).EraseProgressChanged += _OnEraseProgressChanged;
				_shield.TouchEvent += _OnShieldTouchEvent;
				// The shield is added last, after the star and the reward picture.
				AddChild(_shield);
			}

			private const int ERASE_RADIUS = 30;
			/// <summary>
			/// The share of the shield scratched off that shows the reward.
			/// </summary>
			private const float ERASED_TO_REVEAL = 0.5f;
			private bool _isScratchStarted;

			private void _OnEraseProgressChanged(Window sender, float progress)
			{
				// Nothing happens below 50 % erased; a shield already removed means the area was
				// revealed, so the finish is not raised twice.
				if (progress < ERASED_TO_REVEAL || _shield.Parent == null)
					return;
				// The shield goes before ScratchFinished is raised, so the listener finds this
				// area revealed.
				Reveal();
				ScratchFinished(this, _reward);
			}

			public event Action<ScratchImage> ScratchStarted = delegate { };
			public event Action<ScratchImage, MultiplayerReward> ScratchFinished = delegate { };

			public Image RewardImage { get; private set; }

			//================================================================================
			public void Dispose()
			{
				((ErasableImage)_shield).EraseProgressChanged -= _OnEraseProgressChanged;
				((ErasableImage)_shield).Dispose();
			}

			//================================================================================
			/// <summary>
			/// The shield goes and the reward shows on its star.
			/// </summary>
			public void Reveal()
			{
				// A second call finds the shield gone and does nothing.
				if (_shield.Parent == null)
					return;
				RemoveChild(_shield);
				_star.Show();
			}

			//================================================================================
			private void _OnShieldTouchEvent(Window sender, Touch touch)
			{
				// Only the first touch on a scratchable shield raises ScratchStarted.
				if (_isScratchStarted || !((ErasableImage)_shield).IsErasable)
					return;
				_isScratchStarted = true;
				ScratchStarted(this);
			}

			//================================================================================
			/// <summary>
			/// A tap on a reward shown makes it jump.
			/// </summary>
			private void _OnRewardImageTouchEvent(Window sender, Touch touch)
			{
				// A press scales the reward to 1.2 over 0.15 s, and _OnGiftScaledUp brings it back
				// to 1 over another 0.15 s.
				if (touch.State == TouchState.Pressed)
					RewardImage.RunAnimationAction(new ScaleTo(GIFT_SCALE_TIME, GIFT_SCALE, a => _OnGiftScaledUp()));
			}

			private const float GIFT_SCALE_TIME = 0.15f;
			private const float GIFT_SCALE = 1.2f;

			//================================================================================
			private void _OnGiftScaledUp()
			{
				RewardImage.RunAnimationAction(new ScaleTo(GIFT_SCALE_TIME, 1));
			}

			private Image _shield;
			private Image _star;
			private MultiplayerReward _reward;
		}
	}
	//================================================================================
}
