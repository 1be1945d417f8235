using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Input
{
    /// <summary>
    /// Polls the keyboard and the first gamepad on each Update and hands their changes to the
    /// registered handlers, the last registered first, until one of them reports it handled. A
    /// held key repeats after REPEAT_DELAY, every REPEAT_INTERVAL. The gamepad's analog values go
    /// to GamepadManager.Pad.
    /// </summary>
    public class InputService : GameComponent
    {
        public static readonly TimeSpan REPEAT_DELAY = TimeSpan.FromSeconds(0.5);
        public static readonly TimeSpan REPEAT_INTERVAL = TimeSpan.FromSeconds(0.1);

        private static readonly Dictionary<Buttons, GamepadButton> GAMEPAD_BUTTONS = new Dictionary<Buttons, GamepadButton>
        {
            { Buttons.A, GamepadButton.A },
            { Buttons.B, GamepadButton.B },
            { Buttons.X, GamepadButton.X },
            { Buttons.Y, GamepadButton.Y },
            { Buttons.LeftShoulder, GamepadButton.L1 },
            { Buttons.RightShoulder, GamepadButton.R1 },
            { Buttons.Back, GamepadButton.Select },
            { Buttons.Start, GamepadButton.Start },
            { Buttons.DPadLeft, GamepadButton.DpadLeft },
            { Buttons.DPadRight, GamepadButton.DpadRight },
            { Buttons.DPadUp, GamepadButton.DpadUp },
            { Buttons.DPadDown, GamepadButton.DpadDown },
        };

        private readonly List<KeyHandler> _keyHandlers = new List<KeyHandler>();
        private readonly List<IGamepadButtonHandler> _gamepadButtonHandlers = new List<IGamepadButtonHandler>();
        /// <summary>
        /// Keys held down at the last Update, with the time of their next repeat and the number
        /// of repeats so far.
        /// </summary>
        private readonly Dictionary<Keys, KeyValuePair<TimeSpan, int>> _heldKeys = new Dictionary<Keys, KeyValuePair<TimeSpan, int>>();
        private GamePadState _gamePadState;

        public InputService(Game game)
            : base(game)
        {
        }

        public bool IsGamepadConnected { private set; get; }

        /// <summary>
        /// Raised with the new state when the first gamepad is connected or disconnected.
        /// </summary>
        public event Action<bool> GamepadStateChanged = delegate { };

        /// <summary>
        /// The action gets the press and the release of the key.
        /// </summary>
        public InputHandler AddKeyHandler(string name, Keys key, KeyHandler.SimpleKeyHandlerDelegate action)
        {
            var handler = new SimpleKeyHandler(name, key, action);
            _keyHandlers.Add(handler);
            return handler;
        }

        /// <summary>
        /// The action gets the press (repeat count 0), each repeat while the key is held (1, 2,
        /// ...) and the release.
        /// </summary>
        public InputHandler AddKeyHandler(string name, Keys key, KeyHandler.RepeatedKeyHandlerDelegate action)
        {
            var handler = new RepeatedKeyHandler(name, key, action);
            _keyHandlers.Add(handler);
            return handler;
        }

        public void RemoveHandler(InputHandler handler)
        {
            _keyHandlers.Remove(handler as KeyHandler);
        }

        public void AddGamepadButtonHandler(IGamepadButtonHandler handler)
        {
            _gamepadButtonHandlers.Add(handler);
        }

        public void RemoveGamepadButtonHandler(IGamepadButtonHandler handler)
        {
            _gamepadButtonHandlers.Remove(handler);
        }

        public override void Update(GameTime gameTime)
        {
            _UpdateKeys(Keyboard.GetState(), gameTime.TotalGameTime);
            _UpdateGamepad(GamePad.GetState(PlayerIndex.One));
        }

        private void _UpdateKeys(KeyboardState state, TimeSpan now)
        {
            foreach (var key in _heldKeys.Keys.ToArray())
            {
                if (state.IsKeyUp(key))
                {
                    _heldKeys.Remove(key);
                    _CallKeyHandlers(key, false, 0);
                }
                else if (now >= _heldKeys[key].Key)
                {
                    var repeatCount = _heldKeys[key].Value + 1;
                    _heldKeys[key] = new KeyValuePair<TimeSpan, int>(_heldKeys[key].Key + REPEAT_INTERVAL, repeatCount);
                    _CallKeyHandlers(key, true, repeatCount);
                }
            }
            foreach (var key in state.GetPressedKeys())
            {
                if (!_heldKeys.ContainsKey(key))
                {
                    _heldKeys[key] = new KeyValuePair<TimeSpan, int>(now + REPEAT_DELAY, 0);
                    _CallKeyHandlers(key, true, 0);
                }
            }
        }

        private void _CallKeyHandlers(Keys key, bool isPressed, int repeatCount)
        {
            var handlers = _keyHandlers.Where(h => h.Key == key).ToArray();
            for (var i = handlers.Length - 1; i >= 0; i--)
            {
                if (handlers[i].Call(isPressed, repeatCount))
                    return;
            }
        }

        private void _UpdateGamepad(GamePadState state)
        {
            if (state.IsConnected != IsGamepadConnected)
            {
                IsGamepadConnected = state.IsConnected;
                GamepadStateChanged(IsGamepadConnected);
            }
            foreach (var button in GAMEPAD_BUTTONS)
            {
                var isPressed = state.IsButtonDown(button.Key);
                if (isPressed != _gamePadState.IsButtonDown(button.Key))
                    _CallGamepadButtonHandlers(button.Value, isPressed);
            }
            _gamePadState = state;
            GamepadManager.Pad.Update(state);
        }

        private void _CallGamepadButtonHandlers(GamepadButton button, bool isPressed)
        {
            var handlers = _gamepadButtonHandlers.ToArray();
            for (var i = handlers.Length - 1; i >= 0; i--)
            {
                if (handlers[i].OnGamepadButton(button, isPressed))
                    return;
            }
        }
    }
}
