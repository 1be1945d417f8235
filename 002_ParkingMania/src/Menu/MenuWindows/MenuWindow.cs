/*
 * Abstract base for menu screens. Subclasses supply their load and unload steps and their
 * navigation items, and may override the empty OnEnter, OnLeave and OnUpdate hooks. They request
 * navigation by raising BackMenuButtonClicked or NextMenuButtonClicked through the protected
 * helpers. Both events start with an empty delegate, so raising them with no subscriber does
 * nothing.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public abstract class MenuWindow : Window, IGuiMenu, IBackKeyHandler
    {
        #region Delegates

        public delegate void BackButtonClickedHandler();

        public delegate void NextMenuButtonClickedHandler(Window nextWindow);

        #endregion

        #region Public

        public MenuWindow(string name)
            : base(name)
        {
        }

        public event BackButtonClickedHandler BackMenuButtonClicked = delegate { };

        /// <summary>
        /// Delegate that this window raises when next window should be shown.
        /// </summary>
        public event NextMenuButtonClickedHandler NextMenuButtonClicked = delegate { };

        public virtual void OnEnter()
        {
            
        }

        public virtual void OnLeave()
        {
            
        }

        public virtual void OnUpdate(GameTime gameTime)
        {
        }

        /// <summary>
        /// Back leaves the menu: the menu controller shows the one before it.
        /// </summary>
        public virtual bool OnBackKeyPressed()
        {
            RaiseBackMenuButtonClicked();
            return true;
        }

        #endregion

        #region Protected

        protected void RaiseBackMenuButtonClicked()
        {
            BackMenuButtonClicked();
        }

        /// <summary>
        /// The window passed is the one the listener is asked to show next.
        /// </summary>
        protected void RaiseNextMenuButtonClicked(Window nextWindow)
        {
            NextMenuButtonClicked(nextWindow);
        }

        #endregion

        public abstract bool OnLoad();

        public abstract void OnUnload();

        public abstract Window[][] GuiMenuItems
        {
            get;
        }

        public abstract Window GuiMenuItem
        {
            get;
        }
    }
}
