using System;
using System.Collections.Generic;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Render2D.Nodes;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Keyboard and gamepad menu navigation. It implements IDisposable, so the owner must call
    /// Dispose when navigation is no longer needed.
    /// </summary>
    internal class UiNavigationSystem : IDisposable
    {
        private InputHandler _keyHandlerEscape;
        private InputHandler _keyHandlerBack;
        private InputHandler _keyHandlerLeft;
        private InputHandler _keyHandlerRight;
        private InputHandler _keyHandlerUp;
        private InputHandler _keyHandlerDown;
        private InputHandler _keyHandlerEnter;

        private bool _isGamepadConnected;
        /// <summary>
        /// Menu items form a jagged grid, so rows may differ in length.
        /// </summary>
        private Window[][] _guiMenuItems;
        private Window _guiMenuItem;
        private ColorSprite _currentGuiItemSprite;

        private List<IGuiMenuBase> _nestedGuiMenus;

        /// <summary>
        /// While a hardware keyboard is connected, the UI system leaves touches undispatched.
        /// </summary>
        internal bool IsHardwareKeyboardConnected { private set; get; }

        internal UiNavigationSystem(UiSystem uiSystem)
        {
        }

        private IGuiMenuBase GuiMenu { get { return null; } }

        private Window GuiMenuItem
        {
            set
            {
            }
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// direction is a Point step in x and y. repeatCount has the same role as in
        /// KeyHandler.RepeatedKeyHandlerDelegate.
        /// </summary>
        private void _MoveToDirection(IGuiMenuBase menu, Point direction, int repeatCount)
        {
        }

        /// <summary>
        /// isConnected carries the new gamepad state each time it changes.
        /// </summary>
        private void _OnGamepadStateChanged(bool isConnected)
        {
        }

        internal void OnWindowShown(Window window)
        {
        }

        internal void OnWindowHidden(Window window)
        {
        }

        private void _SetMainGuiMenu(IGuiMenuBase menu)
        {
        }

        private void _EnterGuiMenu(IGuiMenuBase menu)
        {
        }

        private void _FindGuiMenu()
        {
        }

        internal void Update(GameTime gameTime)
        {
        }

        private void _UpdateGuiMenuItemPosition()
        {
        }

        private void _ResetGuiMenuItem()
        {
        }
    }
}
