using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;

namespace ParkingMania.Menu.GameMpWindows
{
	//================================================================================
	public class LevelWinWindow : Window
	{
		private Button _uploadButton;
		private Label _winOrLoseLabel;

		/// <summary>
		/// Shows the level result with restart and exit.
		/// </summary>
		public LevelWinWindow()
		{
		}

        /// <summary>
        /// Starts with an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action<Window> WindowClosed = delegate { };
		public event Action RestartClicked = delegate { };
		public event Action ExitClicked = delegate { };

		/// <summary>
		/// Switches the label and buttons for a win or a loss; None is the neutral default.
		/// </summary>
		public void Setup(Mode mode)
		{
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
