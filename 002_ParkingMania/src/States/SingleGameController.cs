using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Controller;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;

namespace ParkingMania.States
{
	/// <summary>
	/// Runs the menus on a root window of the menu space: the main menu first, then each menu the
	/// shown one asks for (NextMenuButtonClicked) in its place, until that one goes back
	/// (BackMenuButtonClicked) to the one before. Modal windows open over the shown menu through
	/// LayoutManager.
	/// </summary>
	public partial class SingleGameController : Controller
	{
		/// <summary>
		/// The shown menu on top, the menus it was shown over below it.
		/// </summary>
		private readonly Stack<MenuWindow> _menus = new Stack<MenuWindow>();
		private RootWindow _root;

		public SingleGameController()
			: base("SingleGameController")
		{
			GCS.RankService.RankAdvanced += _OnRankAdvanced;
		}

		public MenuWindow CurrentMenu { get { return _menus.Count > 0 ? _menus.Peek() : null; } }

		/// <summary>
		/// Loads the menu and shows it in place of the current one; a menu that fails to load is
		/// not shown.
		/// </summary>
		public void ShowMenu(MenuWindow menu)
		{
			if (!menu.OnLoad())
				return;
			_LeaveCurrentMenu();
			menu.NextMenuButtonClicked += _OnNextMenuButtonClicked;
			menu.BackMenuButtonClicked += _OnBackMenuButtonClicked;
			_menus.Push(menu);
			_root.AddChild(menu);
			_EnterCurrentMenu();
		}

		protected override void OnEnter()
		{
			if (_root == null)
			{
				_root = new RootWindow("Menu");
				_root.Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
			}
			GE.UiSystem.CurrentRoot = _root;
			if (_menus.Count == 0)
			{
				// The rank catches up with the stars of the save, and tells a rank reached.
				GCS.RankService.CheckRank();
				ShowMenu(_CreateMainMenu());
			}
			else
				_EnterCurrentMenu();
		}

		protected override void OnLeave()
		{
			_LeaveCurrentMenu();
		}

		protected override void OnUnload()
		{
			GCS.RankService.RankAdvanced -= _OnRankAdvanced;
			while (_menus.Count > 0)
				_UnloadMenu(_menus.Pop());
		}

		protected override void OnUpdate(GameTime gameTime)
		{
			if (!_UpdateLevel(gameTime))
				CurrentMenu.OnUpdate(gameTime);
		}

		private void _EnterCurrentMenu()
		{
			CurrentMenu.Show();
			CurrentMenu.OnEnter();
		}

		private void _LeaveCurrentMenu()
		{
			var menu = CurrentMenu;
			if (menu == null || !menu.IsVisible)
				return;
			menu.OnLeave();
			menu.Hide();
		}

		private void _OnNextMenuButtonClicked(Window nextWindow)
		{
			ShowMenu((MenuWindow)nextWindow);
		}

		/// <summary>
		/// The first menu has none to go back to.
		/// </summary>
		private void _OnBackMenuButtonClicked()
		{
			if (_menus.Count < 2)
				return;
			_LeaveCurrentMenu();
			_UnloadMenu(_menus.Pop());
			_EnterCurrentMenu();
		}

		private void _UnloadMenu(MenuWindow menu)
		{
			menu.NextMenuButtonClicked -= _OnNextMenuButtonClicked;
			menu.BackMenuButtonClicked -= _OnBackMenuButtonClicked;
			_root.RemoveChild(menu);
			menu.OnUnload();
			var disposable = menu as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}
	}
}
