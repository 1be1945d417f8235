/*
 * Each show schedules the switch from the "get_ready" label to listening for taps, WAITING_TIME_MS
 * later, and adds a fresh pack start window for the current level, with the label raised above it.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Parts;
using ParkingMania.Windows.GameWindows;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Logic;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.States.Game;

namespace ParkingMania.Menu.MenuWindows
{
	public class TapToContinueWindow : ClosableModalWindow
	{
		const float WAITING_TIME_MS = 2500;
		
		Label _tapToContinue;

		/// <summary>
		/// The level's pack and its objectives until the player taps, which resumes the level.
		/// </summary>
		public TapToContinueWindow()
			: base("TapToContinueWindow", 0.5f)
		{
			_tapToContinue = new Label(MenuPresets.Font25, "get_ready");
			_tapToContinue.NormalTextColor = Color.White;
			_tapToContinue.IsHandlingInput = true;
			AddChild(_tapToContinue);
			_tapToContinue.SetPosition(0, 80, WindowHAlign.Center, WindowVAlign.Bottom);
			Shown += _OnShown;
		}
		
		void _OnShown (Window window)
		{
			// Touches in the first 2.5 seconds are not listened for, so an early tap cannot skip
			// the pack window.
			GE.SchedulerService.Add (System.TimeSpan.FromMilliseconds (WAITING_TIME_MS), _EnableTapToContinue);

			LevelPack levelPack = GCS.LevelPackService.GetPackByNum(LevelService.Instance.LevelModel.LevelNum);
			LevelPackStartWindow win = new LevelPackStartWindow();
			AddChild(win);
			_tapToContinue.BringToFront();

			win.OpenLevelPack(levelPack);
		}
		
		void _EnableTapToContinue()
		{
			RemoveChild (_tapToContinue);
			TouchEvent += _OnTouched;
		}
		
		void _OnTouched(Window sender, Touch touch)
		{
			// Only a release counts, so a press or a move does nothing.
			if (touch.State != TouchState.Released)
				return;
			GE.Sound.PlaySfx ("blockout", 0.5f);
			// The window closes before the level model resumes.
			Close ();
			LevelService.Instance.LevelModel.Resume ();
		}
	}
}
