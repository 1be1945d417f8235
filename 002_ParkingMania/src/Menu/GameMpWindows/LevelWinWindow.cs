/*
 * Shows the end of a level on a plate as a modal panel, with the win or lose text and three
 * buttons. Setup picks the text and its colour from the mode and shows the upload button only for
 * a win; IsUploadEnabled can then hide that button too. Restart, exit and the back key all go
 * through _Close, which detaches the panel from its RootWindow, raises WindowClosed and then the
 * chosen event. Upload leaves the panel open and only raises UploadClicked.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;

namespace ParkingMania.Menu.GameMpWindows
{
	//================================================================================
	public class LevelWinWindow : Window, IGuiMenu
	{
		private SlicedButton _uploadButton;
		private SlicedButton _restartButton;
		private SlicedButton _exitButton;
		private Label _winOrLoseLabel;
		private static readonly Vector2 PLATE_SIZE = new Vector2(1300, 900);
		private static readonly Vector2 BUTTON_SIZE = new Vector2(380, 150);
		private const float BKG_ALPHA = 0.6f;

		public LevelWinWindow()
			: base("LevelWinWindow")
		{
			// The plate is the parent of the label and the three buttons, so they are laid out
			// inside it rather than inside the window.
			var plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, string.Empty);
			_winOrLoseLabel = new Label(MenuPresets.Font28, string.Empty);
			_winOrLoseLabel.NormalTextColor = Color.White;
			plate.AddChild(_winOrLoseLabel);
			_restartButton = MenuDialogs.CreateButton(plate, "restart", BUTTON_SIZE, WindowHAlign.Left);
			// Restart and exit close the panel first and raise their own event last, so a listener
			// never acts on a panel that is still attached.
			_restartButton.Clicked += _ => _Close(RestartClicked);
			_exitButton = MenuDialogs.CreateButton(plate, "exit", BUTTON_SIZE, WindowHAlign.Right);
			_exitButton.Clicked += _ => _Close(ExitClicked);
			_uploadButton = MenuDialogs.CreateButton(plate, "upload", BUTTON_SIZE, WindowHAlign.Center);
			// The button hides before the event is raised, which keeps a second press from raising
			// UploadClicked twice.
			_uploadButton.Clicked += _ => { _uploadButton.Hide(); UploadClicked(); };
		}

        public event Action<Window> WindowClosed = delegate { };
		public event Action RestartClicked = delegate { };
		public event Action ExitClicked = delegate { };

		/// <summary>
		/// The upload button is shown for a win that may be uploaded; it hides once pressed.
		/// </summary>
		public event Action UploadClicked = delegate { };

		public void Setup(Mode mode)
		{
			// Mode.None gives an empty label, so a panel set up with None shows no title.
			_winOrLoseLabel.Text = mode == Mode.Win ? "you_win" : mode == Mode.Lose ? "you_lose" : string.Empty;
			// Only a loss changes the colour; win and None both stay white.
			_winOrLoseLabel.NormalTextColor = mode == Mode.Lose ? Color.Firebrick : Color.White;
			_winOrLoseLabel.SetPosition(0, 2 * MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
			// Setup overwrites the button's visibility, so IsUploadEnabled has to be set after
			// Setup or its value is lost.
			_uploadButton.IsVisible = mode == Mode.Win;
		}

		/// <summary>
		/// Hides the upload button when the win is not to be uploaded.
		/// </summary>
		public bool IsUploadEnabled
		{
			// The setter can only turn the button off: false hides it, and true keeps whatever
			// Setup chose, so it cannot bring back a button hidden for a loss.
			set { _uploadButton.IsVisible = _uploadButton.IsVisible && value; }
		}

		private void _Close(Action clicked)
		{
			// Without a RootWindow parent the method returns at once, and neither WindowClosed nor
			// the clicked event fires.
			var root = Parent as RootWindow;
			if (root == null)
				return;
			Hide();
			root.RemoveModalWindow(this);
			// WindowClosed comes before the clicked event, so its listeners run while the restart
			// or exit handler has not started yet.
			WindowClosed(this);
			clicked();
		}

		public Window[][] GuiMenuItems
		{
			// A new one-row array is built on each read, ordered restart, upload, exit; the upload
			// button is in it even while hidden.
			get { return new[] { new Window[] { _restartButton, _uploadButton, _exitButton } }; }
		}

		public Window GuiMenuItem
		{
			get { return _exitButton; }
		}

		/// <summary>
		/// Back exits.
		/// </summary>
		public bool OnBackKeyPressed()
		{
			// Back behaves exactly like the exit button, and true is returned after the panel has
			// closed.
			_Close(ExitClicked);
			return true;
		}

		public enum Mode
		{
			None,
			Win,
			Lose
		}
	}

	//================================================================================
}
