using Ixrivan.Engine;
using Ixrivan.Engine.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.GfxDevice;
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
		/// Disables the enter animation, shows the pack start window for the current level, and
		/// allows the tap only after 2.5 seconds.
		/// </summary>
		void _OnShown (Window window)
		{
			EnterAnimation = null;
			IoC.Resolve<Timeout> ().AfterTimeout (WAITING_TIME_MS, _EnableTapToContinue);

			LevelPack levelPack = Singletons.LevelPackDB.GetLevelPackByLevelNumber(GameState.CurrentLevel);
			LevelPackStartWindow win = IoC.Resolve<IWindowsQueue>().ShowWindow<LevelPackStartWindow>();

			win.OpenLevelPack(levelPack);
		}
		
		/// <summary>
		/// Removes the label first, so the first tap closes the window and resumes the game.
		/// </summary>
		void _EnableTapToContinue()
		{
			RemoveChild (_tapToContinue);
			CloseButton.OnTouch += _OnTouched;
		}
		
		void _OnTouched(Window sender, Touch touch)
		{
			IoC.Resolve<ISound> ().PlaySfx ("blockout", 0.5f);
			IoC.Resolve<IWindowsQueue> ().CloseCurrentModalWindow ();
			IoC.Resolve<ILogic> ().Resume ();
		}
	}
}
