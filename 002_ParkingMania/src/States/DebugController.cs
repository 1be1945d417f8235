/*
 * A debug controller that draws the game scene each frame and, on update, hands queued GUI user
 * actions to the GUI. Next and previous step _curGroup through five groups, zero to four, and
 * _SetTitle shows the local level pack stored under that number, or none. _AddWindow puts a window
 * on the scene as a full-screen element.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.GameServices;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.SteelElement;
using Ixrivan.Engine.Services.Controller;
using Ixrivan.Platform;
using Ixrivan.Utility;
using ParkingMania.Levels;
using ParkingMania.Menu;
using ParkingMania.Screens;
using ParkingMania.Services.GameCenter;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ParkingMania.States
{
	public partial class DebugController : Controller
	{
		protected override void OnUnload()
		{
			ContentManager content = this.Content;
			// Skips a second unload once the manager is disposed, so OnUnload can safely run
			// again.
			if (!content.IsDisposed())
			{
				this.Content.Unload();
				content.Dispose();
			}
		}
		protected override void OnEnter()
		{
		}
		protected override void OnLeave()
		{
		}
		protected override void OnUpdate(GameTime gameTime)
		{
			GuiSystem gui = AppContainer.Instance.Gui;
			while (gui.HasUserActions())
			{
				// The using block disposes each action after it is handled, and the loop empties
				// the whole queue in one frame.
				using (UserAction action = gui.PopUserAction())
				{
					gui.HandleUserAction(action);
				}
			}
		}
		protected override void OnRender(GameTime gameTime)
		{
			this.SpriteBatch.Begin(null, 0u);
			base.GameScene.OnRender(this.SpriteBatch);
			this.SpriteBatch.End();
		}
		private void _OnNextClicked()
		{
			// Wraps forward: from group 4 the next is (4 + 1) % 5 = 0.
			this._curGroup = (this._curGroup + 1) % 5;
			this._SetTitle();
		}
		private void _OnPrevClicked()
		{
			this._curGroup--;
			if (this._curGroup < 0)
			{
				// Wraps back: below zero goes to 4, the last of the five groups.
				this._curGroup = 4;
			}
			this._SetTitle();
		}
		private void _SetTitle()
		{
			Dictionary<int, LevelPack> localLevelPacks = App.Instance.GameData.GetLocalLevelPacks();
			Container localLevelPack = this._levelPackInfoPanel.LocalLevelPack;
			LevelPack levelPack;
			// A missing key leaves levelPack at its default, and that value is still passed to the
			// panel.
			localLevelPacks.TryGetValue(this._curGroup, out levelPack);
			localLevelPack.SetLocalLevelPack(levelPack);
		}
		private void _HideModal()
		{
			if (this.Gui.HasModalWindow())
			{
				this.Gui.HideModalWindow();
			}
		}
		private void _AddWindow(Window window)
		{
			FullScreenRenderScene fullScreenRenderScene = new FullScreenRenderScene();
			fullScreenRenderScene.Steel = window;
			base.GameScene.GraphicalElements.Add(fullScreenRenderScene);
		}
	}
}
