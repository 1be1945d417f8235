using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;

namespace ParkingMania.Menu.Blockers
{

	/// <summary>
	/// Covers the main and game-over menus with a high-priority button during in-app purchases.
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
			// The menus hide even when no dispatcher exists to build the blocker.
			IoC.Resolve<IGui>().HideMenu(MenuScene.MainMenu);
			IoC.Resolve<IGui>().HideMenu(MenuScene.GameOverMenu);
			// Reuses the button once created.
			if(_blockerWindow != null)
			{
				_blockerWindow.Show();
				_isBlocked = true;
				return;
			}
			
			// Without a touch dispatcher no button is made and the state stays unblocked.
			if(IoC.Resolve<ITouchDispatcher>() == null)
				return;
			
			_blockerWindow = new Button(new Rectangle(24, 24, 64, 64));
			// The very high priority lets this button take touches first.
			_blockerWindow.TouchPriority = 10240000;
			_blockerWindow.Clicked += _OnBlockerWindowClicked;
			
			_isBlocked = true;
		}
		
		/// <summary>
		/// Returns to the main menu only if the button exists; the flag is cleared either way.
		/// </summary>
		public override void Unblock()
		{
			if(_blockerWindow != null)
			{
				IoC.Resolve<IGuiMenu>().BackToMainMenu();
				_HideBlockerWindow();
			}
			
			_isBlocked = false;
		}
		
		
		/// <summary>
		/// A tap returns to the main menu and raises BlockRemovedManually.
		/// </summary>
		void _OnBlockerWindowClicked(ButtonBase button)
		{
			_HideBlockerWindow();
	
			IoC.Resolve<IGuiMenu>().BackToMainMenu();
			
			base.RaiseBlockRemovedManually();
		}
		
		void _HideBlockerWindow()
		{
			// Hides only while blocked, so a second call does nothing.
			if(!_isBlocked)
				return;
			
            _blockerWindow.Hide();
				
			
            _isBlocked = false;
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
		#endregion
	}
}
