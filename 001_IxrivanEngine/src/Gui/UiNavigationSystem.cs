using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui.Element.Interfaces;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Keyboard and gamepad menu navigation. It implements IDisposable, so the owner must call
    /// Dispose when navigation is no longer needed.
    /// </summary>
    internal class UiNavigationSystem : IDisposable, IGamepadButtonHandler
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
        /// While a hardware keyboard is connected, the UI system leaves touches undispatched. It
        /// counts as connected while it is in use: from a press of the arrows or Enter (or the
        /// gamepad's) on a menu until the pointer moves or is pressed, so the mouse, the desktop's
        /// touch, works again as soon as it is moved.
        /// </summary>
        internal bool IsHardwareKeyboardConnected { private set; get; }

        /// <summary>
        /// Id of the touch that Enter presses the focused item with.
        /// </summary>
        private const int KEY_TOUCH_ID = -1;
        /// <summary>
        /// How far the focus highlight reaches beyond the focused item, in menu units.
        /// </summary>
        private const float FOCUS_MARGIN = 8f;
        /// <summary>
        /// A translucent yellow, premultiplied as the GUI scene blends it.
        /// </summary>
        private static readonly Color FOCUS_COLOR = new Color(96, 84, 0, 96);

        private readonly UiSystem _uiSystem;
        /// <summary>
        /// The mouse at the last update; the pointer moving or pressed ends the keyboard's use.
        /// </summary>
        private MouseState _mouseState;

        internal UiNavigationSystem(UiSystem uiSystem)
        {
            _uiSystem = uiSystem;
            _nestedGuiMenus = new List<IGuiMenuBase>();
            _currentGuiItemSprite = new ColorSprite(FOCUS_COLOR);
        }

        /// <summary>
        /// The menu the keys act on: the innermost entered nested menu, else the main menu, the
        /// first of _nestedGuiMenus.
        /// </summary>
        private IGuiMenuBase GuiMenu { get { return _nestedGuiMenus.Count > 0 ? _nestedGuiMenus[_nestedGuiMenus.Count - 1] : null; } }

        /// <summary>
        /// The focused item; the highlight moves onto it.
        /// </summary>
        private Window GuiMenuItem
        {
            set
            {
                if (_guiMenuItem != null)
                {
                    _guiMenuItem.RemoveRenderNode(_currentGuiItemSprite);
                }
                _guiMenuItem = value;
                _UpdateGuiMenuItemPosition();
            }
        }

        /// <summary>
        /// Registers the arrow, Enter, Escape and Back keys and the gamepad with GE.InputService.
        /// </summary>
        public void Initialize()
        {
            var input = GE.InputService;
            _keyHandlerEscape = input.AddKeyHandler("UiNavigationEscape", Keys.Escape, _OnBackKey);
            _keyHandlerBack = input.AddKeyHandler("UiNavigationBack", Keys.Back, _OnBackKey);
            _keyHandlerLeft = input.AddKeyHandler("UiNavigationLeft", Keys.Left, (key, isPressed, repeatCount) => _OnArrowKey(new Point(-1, 0), isPressed, repeatCount));
            _keyHandlerRight = input.AddKeyHandler("UiNavigationRight", Keys.Right, (key, isPressed, repeatCount) => _OnArrowKey(new Point(1, 0), isPressed, repeatCount));
            _keyHandlerUp = input.AddKeyHandler("UiNavigationUp", Keys.Up, (key, isPressed, repeatCount) => _OnArrowKey(new Point(0, -1), isPressed, repeatCount));
            _keyHandlerDown = input.AddKeyHandler("UiNavigationDown", Keys.Down, (key, isPressed, repeatCount) => _OnArrowKey(new Point(0, 1), isPressed, repeatCount));
            _keyHandlerEnter = input.AddKeyHandler("UiNavigationEnter", Keys.Enter, _OnEnterKey);
            input.GamepadStateChanged += _OnGamepadStateChanged;
            input.AddGamepadButtonHandler(this);
            _isGamepadConnected = input.IsGamepadConnected;
            _mouseState = Mouse.GetState();
        }

        public void Dispose()
        {
            var input = GE.InputService;
            if (input != null)
            {
                foreach (var handler in new[] { _keyHandlerEscape, _keyHandlerBack, _keyHandlerLeft, _keyHandlerRight, _keyHandlerUp, _keyHandlerDown, _keyHandlerEnter })
                {
                    input.RemoveHandler(handler);
                }
                input.GamepadStateChanged -= _OnGamepadStateChanged;
                input.RemoveGamepadButtonHandler(this);
            }
            GuiMenuItem = null;
        }

        /// <summary>
        /// An arrow moves the focus; the keyboard is in use from then on.
        /// </summary>
        private bool _OnArrowKey(Point direction, bool isPressed, int repeatCount)
        {
            if (GuiMenu == null)
            {
                return false;
            }
            if (isPressed)
            {
                IsHardwareKeyboardConnected = true;
                _MoveToDirection(GuiMenu, direction, repeatCount);
            }
            return true;
        }

        /// <summary>
        /// Enter presses the focused item as a touch would.
        /// </summary>
        private bool _OnEnterKey(Keys key, bool isPressed)
        {
            if (GuiMenu == null || _guiMenuItem == null)
            {
                return false;
            }
            if (isPressed)
            {
                IsHardwareKeyboardConnected = true;
                _PressGuiMenuItem();
            }
            return true;
        }

        /// <summary>
        /// Back leaves the entered nested menu, else goes to the shown back key handlers from the
        /// topmost down until one handles it.
        /// </summary>
        private bool _OnBackKey(Keys key, bool isPressed)
        {
            if (!isPressed)
            {
                return false;
            }
            if (_nestedGuiMenus.Count > 1)
            {
                _LeaveGuiMenu();
                return true;
            }
            foreach (var window in _ShownWindows())
            {
                var handler = window as IBackKeyHandler;
                if (handler != null && handler.OnBackKeyPressed())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The gamepad's pad acts as the arrows (without repeats), A as Enter and B as Back.
        /// </summary>
        bool IGamepadButtonHandler.OnGamepadButton(GamepadButton button, bool isPressed)
        {
            switch (button)
            {
                case GamepadButton.DpadLeft: return _OnArrowKey(new Point(-1, 0), isPressed, 0);
                case GamepadButton.DpadRight: return _OnArrowKey(new Point(1, 0), isPressed, 0);
                case GamepadButton.DpadUp: return _OnArrowKey(new Point(0, -1), isPressed, 0);
                case GamepadButton.DpadDown: return _OnArrowKey(new Point(0, 1), isPressed, 0);
                case GamepadButton.A: return _OnEnterKey(Keys.Enter, isPressed);
                case GamepadButton.B: return _OnBackKey(Keys.Back, isPressed);
            }
            return false;
        }

        /// <summary>
        /// A press and a release at the item's centre, handed to the item as the UI system hands
        /// a touch to a window: a button raises Pressed, Released and Clicked.
        /// </summary>
        private void _PressGuiMenuItem()
        {
            var item = _guiMenuItem;
            var bounds = item.RenderNode.WorldBounds;
            var touch = TouchPool.Acquire();
            touch.Init(KEY_TOUCH_ID, TouchState.Pressed, new Vector2(bounds.MinX + bounds.Width / 2, bounds.MinY + bounds.Height / 2));
            item.SendTouchEvent(touch);
            touch.State = TouchState.Released;
            touch.IsHandled = false;
            item.SendTouchEvent(touch);
            TouchPool.Release(touch);
        }

        /// <summary>
        /// direction is a Point step in x and y. repeatCount has the same role as in
        /// KeyHandler.RepeatedKeyHandlerDelegate.
        /// </summary>
        private void _MoveToDirection(IGuiMenuBase menu, Point direction, int repeatCount)
        {
            var guiMenu = menu as IGuiMenu;
            _guiMenuItems = guiMenu != null ? guiMenu.GuiMenuItems : null;
            var row = -1;
            var column = -1;
            for (var i = 0; _guiMenuItem != null && _guiMenuItems != null && i < _guiMenuItems.Length && row < 0; i++)
            {
                if (_guiMenuItems[i] != null && (column = Array.IndexOf(_guiMenuItems[i], _guiMenuItem)) >= 0)
                {
                    row = i;
                }
            }

            Window next;
            if (row < 0)
            {
                // Nothing of the grid has the focus yet: the menu's own item takes it, else the
                // first shown item.
                next = _IsShown(menu.GuiMenuItem) && menu.GuiMenuItem != _guiMenuItem ? menu.GuiMenuItem
                    : _guiMenuItems == null ? null : _guiMenuItems.Where(line => line != null).SelectMany(line => line).FirstOrDefault(_IsShown);
            }
            else
            {
                // At an edge a new press wraps round to the other end of the row or column, a
                // held key's repeats stop there; a nested menu is left instead.
                next = _FindGuiMenuItem(row, column, direction, false);
                if (next == null && repeatCount == 0 && _nestedGuiMenus.Count == 1)
                {
                    next = _FindGuiMenuItem(row, column, direction, true);
                }
            }

            if (next == null)
            {
                if (_nestedGuiMenus.Count > 1)
                {
                    _LeaveGuiMenu();
                    _MoveToDirection(GuiMenu, direction, repeatCount);
                }
                return;
            }
            GuiMenuItem = next;
            var nestedGuiMenu = next as INestedGuiMenu;
            if (nestedGuiMenu != null)
            {
                _EnterGuiMenu(nestedGuiMenu);
            }
        }

        /// <summary>
        /// The next shown item from the one at row and column in the direction, or null at the
        /// edge (unless wrap goes on from the other end). Going up or down, the rows differ in
        /// length: the item nearest to the column is taken.
        /// </summary>
        private Window _FindGuiMenuItem(int row, int column, Point direction, bool wrap)
        {
            var line = _guiMenuItems[row];
            var count = direction.Y == 0 ? line.Length : _guiMenuItems.Length;
            var start = direction.Y == 0 ? column : row;
            for (var step = 1; step < count; step++)
            {
                var index = start + (direction.X + direction.Y) * step;
                if (index < 0 || index >= count)
                {
                    if (!wrap)
                    {
                        return null;
                    }
                    index = (index + count) % count;
                }
                var item = direction.Y == 0 ? (_IsShown(line[index]) ? line[index] : null) : _FindNearestGuiMenuItem(_guiMenuItems[index], column);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        private static Window _FindNearestGuiMenuItem(Window[] line, int column)
        {
            if (line == null || line.Length == 0)
            {
                return null;
            }
            column = Math.Min(column, line.Length - 1);
            for (var distance = 0; distance < line.Length; distance++)
            {
                if (column - distance >= 0 && _IsShown(line[column - distance]))
                {
                    return line[column - distance];
                }
                if (column + distance < line.Length && _IsShown(line[column + distance]))
                {
                    return line[column + distance];
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the window can take the focus: visible and enabled.
        /// </summary>
        private static bool _IsShown(Window window)
        {
            return window != null && window.IsVisible && window.IsEnabled;
        }

        /// <summary>
        /// isConnected carries the new gamepad state each time it changes.
        /// </summary>
        private void _OnGamepadStateChanged(bool isConnected)
        {
            // While a gamepad is connected the focus stays shown.
            _isGamepadConnected = isConnected;
            _UpdateGuiMenuItemPosition();
        }

        /// <summary>
        /// A window of the current root shown or hidden may change the current menu.
        /// </summary>
        internal void OnWindowShown(Window window)
        {
            if (window.Root == _uiSystem.CurrentRoot)
            {
                _FindGuiMenu();
            }
        }

        internal void OnWindowHidden(Window window)
        {
            if (window.Root == _uiSystem.CurrentRoot)
            {
                _FindGuiMenu();
            }
        }

        private void _SetMainGuiMenu(IGuiMenuBase menu)
        {
            _nestedGuiMenus.Clear();
            _guiMenuItems = null;
            GuiMenuItem = null;
            if (menu != null)
            {
                _EnterGuiMenu(menu);
            }
        }

        /// <summary>
        /// The menu's own item takes the focus; a nested menu that names none keeps it on itself.
        /// </summary>
        private void _EnterGuiMenu(IGuiMenuBase menu)
        {
            _nestedGuiMenus.Add(menu);
            if (_IsShown(menu.GuiMenuItem))
            {
                GuiMenuItem = menu.GuiMenuItem;
            }
        }

        /// <summary>
        /// Back to the menu around the entered nested menu, with the focus on the nested menu.
        /// </summary>
        private void _LeaveGuiMenu()
        {
            var nestedGuiMenu = GuiMenu as Window;
            _nestedGuiMenus.RemoveAt(_nestedGuiMenus.Count - 1);
            GuiMenuItem = nestedGuiMenu;
        }

        /// <summary>
        /// The current menu is the topmost shown one: a modal window's first, from the topmost,
        /// then the current root's.
        /// </summary>
        private void _FindGuiMenu()
        {
            var menu = _ShownWindows().OfType<IGuiMenu>().FirstOrDefault();
            if (!ReferenceEquals(menu, _nestedGuiMenus.Count > 0 ? _nestedGuiMenus[0] : null))
            {
                _SetMainGuiMenu(menu);
            }
        }

        /// <summary>
        /// The shown windows of the current root, the topmost first: the modal windows from the
        /// topmost, then the root's other windows from the last added, each window after the
        /// windows inside it.
        /// </summary>
        private List<Window> _ShownWindows()
        {
            var shown = new List<Window>();
            var root = _uiSystem.CurrentRoot;
            if (root == null || !root.IsVisible)
            {
                return shown;
            }
            var modals = root.ModalWindows;
            foreach (var window in Enumerable.Reverse(modals).Concat(root.Children.Reverse().Except(modals)))
            {
                _AddShownWindows(window, shown);
            }
            shown.Add(root);
            return shown;
        }

        private static void _AddShownWindows(Window window, List<Window> shown)
        {
            if (!window.IsVisible)
            {
                return;
            }
            foreach (var child in window.Children.Reverse())
            {
                _AddShownWindows(child, shown);
            }
            shown.Add(window);
        }

        /// <summary>
        /// The pointer moving or pressed ends the keyboard's use; a menu or an item taken off the
        /// screen without Hide (a modal window removed, another root made current) gives way.
        /// </summary>
        internal void Update(GameTime gameTime)
        {
            var mouse = Mouse.GetState();
            if (mouse.Position != _mouseState.Position || (mouse.LeftButton == ButtonState.Pressed && _mouseState.LeftButton != ButtonState.Pressed))
            {
                IsHardwareKeyboardConnected = false;
            }
            _mouseState = mouse;

            var mainGuiMenu = _nestedGuiMenus.Count > 0 ? _nestedGuiMenus[0] as Window : null;
            if (mainGuiMenu == null || !mainGuiMenu.IsVisible || mainGuiMenu.Root != _uiSystem.CurrentRoot)
            {
                _FindGuiMenu();
            }
            while (_nestedGuiMenus.Count > 1 && !_IsShown(GuiMenu as Window))
            {
                _LeaveGuiMenu();
            }
            if (_guiMenuItem != null && (!_IsShown(_guiMenuItem) || _guiMenuItem.Root != _uiSystem.CurrentRoot))
            {
                _ResetGuiMenuItem();
            }
            _UpdateGuiMenuItemPosition();
        }

        /// <summary>
        /// The highlight covers the focused item while the keyboard or a gamepad is in use.
        /// </summary>
        private void _UpdateGuiMenuItemPosition()
        {
            var item = _guiMenuItem;
            if (item == null)
            {
                return;
            }
            if (!IsHardwareKeyboardConnected && !_isGamepadConnected)
            {
                item.RemoveRenderNode(_currentGuiItemSprite);
                return;
            }
            if (_currentGuiItemSprite.Parent != item.RenderNode)
            {
                item.AddRenderNode(_currentGuiItemSprite, float.MaxValue);
            }
            var itemBounds = item.RenderNode.LocalBounds;
            var bounds = _currentGuiItemSprite.LocalBounds;
            if (bounds.Width != itemBounds.Width + 2 * FOCUS_MARGIN || bounds.Height != itemBounds.Height + 2 * FOCUS_MARGIN)
            {
                _currentGuiItemSprite.LocalBounds = new BoundingBox2D(-FOCUS_MARGIN, -FOCUS_MARGIN, itemBounds.Width + FOCUS_MARGIN, itemBounds.Height + FOCUS_MARGIN);
            }
        }

        /// <summary>
        /// The focus goes back to the current menu's own item, or to none.
        /// </summary>
        private void _ResetGuiMenuItem()
        {
            var item = GuiMenu != null ? GuiMenu.GuiMenuItem : null;
            GuiMenuItem = _IsShown(item) ? item : null;
        }
    }
}
