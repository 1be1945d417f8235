/*
 * Turns the player's input into one throttle and one wheel angle for the car. Touch wheels, the
 * accelerometer and the gamepad push analog wheel targets through events, and the touch throttles
 * and gamepad push an analog throttle. Key handlers set flags from which Update ramps digital
 * targets over time. Update, run each frame, ticks the chosen wheel control and takes the key
 * targets while keys were the last input to act, else the analog ones, raising ThrottleChanged
 * when the throttle changes. ApplyPreferences picks and places the controls, IsActive enables
 * them, Reset zeroes all values, and Dispose removes the registered handlers.
 */
using System.Collections.Generic;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using ParkingMania.Parts;
using XnaWindow = Ixrivan.Engine.Gui.Window;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework.Input;
using Ixrivan.Engine.Services.Input;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.Controls
{
    public class CarInputController
    {
        /// <summary>
        /// Throttle limits: forward up to 1 and reverse down to -1, for keys and analog input
        /// alike.
        /// </summary>
        private const float MaxFwdThrottle = 1f;
        private const float MaxBkwdThrottle = 1f;

        private readonly LevelModel _levelModel;
        private bool _allControlsFlipped;
        private bool _isActive;
        private float _currentThrottle;
        private float _desiredThrottleAnalog;
        private float _desiredThrottleDigital;
        private float _currentWheelAngle;
        private float _desiredWheelAngleAnalog;
        private float _desiredWheelAngleDigital;
        private XnaWindow _rotatingWheelWnd;
        private XnaWindow _dragWheelWnd;
        private AccelerometerWheel _accelWheel;
        private SteeringWheel _steeringWheel;
        private RotatingWheel _rotWheel;
        private GamepadInput _gamepadInput;
        private IWheelControl _touchWheelControl;
        private DragThrottle _dragThrottle;
        private StandardThrottle _standardThrottle;
        private Button _hornBtn;
        private bool _isKeyInputActive;
        private bool _isKeyThrottleDown;
        private bool _isKeyBrakeDown;
        private bool _isKeyRightDown;
        private bool _isKeyLeftDown;
        private bool _isKeyBoosterDown;
        /// <summary>
        /// Ramps from 0 to 1 while a throttle or brake key is held, and drops to 0 when both are
        /// up, so the key throttle builds up instead of jumping.
        /// </summary>
        private float _keyboardThrottleLimiter;
        private readonly List<Keys> KEYS_THROTTLE;
        private readonly List<Keys> KEYS_BRAKE;
        private readonly List<Keys> KEYS_WHEELRIGHT;
        private readonly List<Keys> KEYS_WHEELLEFT;
        private readonly List<Keys> KEYS_BOOSTER;
        private float _minY;
        private GamepadInputWindow _gamepadInputWindow;
        private XnaWindow _parentWnd;
        private XnaWindow _throttleWnd;
        /// <summary>
        /// One handler per bound key, kept so Dispose can remove them.
        /// </summary>
        private readonly List<InputHandler> _keyHandlers = new List<InputHandler>();

        /// <summary>
        /// The size of a touch control, in the menu's space.
        /// </summary>
        public static readonly Vector2 TouchSize = new Vector2(300, 300);

        /// <summary>
        /// The wheel turns from the middle to full lock, and back, in this many seconds when
        /// steered with the keys; the keys' throttle takes as long to grow to full.
        /// </summary>
        private const float KEY_WHEEL_SECONDS = 0.5f;
        private const float KEY_THROTTLE_SECONDS = 1f;

        /// <summary>
        /// The room left round the controls.
        /// </summary>
        private const float MARGIN = 40;

        #region Data Contracts

        /// <summary>
        /// Actions shared by the key handlers and the gamepad window. The handler ignores None,
        /// Booster and Beep.
        /// </summary>
        public enum InputAction
        {
            None,
            Throttle,
            Brake,
            WheelRight,
            WheelLeft,
            Booster,
            Beep,
            MagGlass
        }

        #endregion

        /// <summary>
        /// minY is stored as the lowest screen Y the controls use. pauseButtonRightBottom is not
        /// used here.
        /// </summary>
        public CarInputController(
            LevelModel levelModel,
            XnaWindow parentWnd,
            Vector2 pauseButtonRightBottom = new Vector2(),
            float minY = 0                 )
        {
            _minY = minY;
            _levelModel = levelModel;
            _parentWnd = parentWnd;
            KEYS_THROTTLE = new List<Keys> { Keys.Up, Keys.W };
            KEYS_BRAKE = new List<Keys> { Keys.Down, Keys.S };
            KEYS_WHEELRIGHT = new List<Keys> { Keys.Right, Keys.D };
            KEYS_WHEELLEFT = new List<Keys> { Keys.Left, Keys.A };

            _rotatingWheelWnd = new XnaWindow("RotatingWheel") { Size = TouchSize };
            parentWnd.AddChild(_rotatingWheelWnd);
            _rotWheel = new RotatingWheel();
            _rotWheel.InitControl(_rotatingWheelWnd);
            // The wheel sources all feed the same analog target, so whichever reports last sets
            // it.
            _rotWheel.WheelValueChanged += OnDesiredWheelAngleAnalogChange;

            // The drag wheel's strip is 300 x 1.9 = 570 wide and 300 x 0.45 = 135 tall.
            _dragWheelWnd = new XnaWindow("DragWheel") { Size = TouchSize * new Vector2(1.9f, 0.45f) };
            parentWnd.AddChild(_dragWheelWnd);
            _steeringWheel = new SteeringWheel();
            _steeringWheel.InitControl(_dragWheelWnd);
            _steeringWheel.WheelValueChanged += OnDesiredWheelAngleAnalogChange;

            _accelWheel = new AccelerometerWheel();
            _accelWheel.WheelValueChanged += OnDesiredWheelAngleAnalogChange;

            _standardThrottle = new StandardThrottle();
            parentWnd.AddChild(_standardThrottle);
            _standardThrottle.InitControl(levelModel);
            // Both throttles feed one analog target.
            _standardThrottle.ThrottleValueChanged += OnDesiredThrottleAnalogChange;

            _dragThrottle = new DragThrottle();
            parentWnd.AddChild(_dragThrottle);
            _dragThrottle.InitControl();
            _dragThrottle.ThrottleValueChanged += OnDesiredThrottleAnalogChange;

            // The gamepad's gas is positive, where the touch throttles' forward is negative.
            _gamepadInput = new GamepadInput();
            _gamepadInput.WheelValueChanged += OnDesiredWheelAngleAnalogChange;
            _gamepadInput.ThrottleValueChanged += _OnGamepadThrottleChanged;
            _gamepadInputWindow = new GamepadInputWindow();
            _gamepadInputWindow.InputActionReceived += _OnInputActionReceived;
            GE.InputService.AddGamepadButtonHandler(_gamepadInputWindow);
            GE.InputService.GamepadStateChanged += _OnGamepadStateChanged;

            // Arrow keys and WASD map to the same actions; M presses the magnifier button.
            _AddKeyHandlers(KEYS_THROTTLE, InputAction.Throttle);
            _AddKeyHandlers(KEYS_BRAKE, InputAction.Brake);
            _AddKeyHandlers(KEYS_WHEELRIGHT, InputAction.WheelRight);
            _AddKeyHandlers(KEYS_WHEELLEFT, InputAction.WheelLeft);
            _AddKeyHandlers(new List<Keys> { Keys.M }, InputAction.MagGlass);

            MagGlassBtn = new MagGlassButton();
            parentWnd.AddChild(MagGlassBtn);
            MagGlassBtn.SetPosition(MARGIN, 0, WindowHAlign.Right, WindowVAlign.Center);
            MagGlassBtn.Clicked += _OnMagGlassButtonClicked;
            _UpdateMagGlass();

            // ApplyPreferences must come first, because it sets _touchWheelControl and
            // _throttleWnd, which IsActive, IsVisible and Update read. The controls then start
            // inactive, with every value zeroed.
            ApplyPreferences();
            IsActive = false;
        }

        /// <summary>
        /// From -1 (full reverse) to 1 (full forward).
        /// </summary>
        public float Throttle
        {
            get { return _isActive ? _currentThrottle : 0; }
        }

        /// <summary>
        /// From -1 (full left) to 1 (full right).
        /// </summary>
        public float WheelAngle
        {
            get { return _currentWheelAngle; }
        }

        private void _AddKeyHandlers(List<Keys> keys, InputAction action)
        {
            foreach (var key in keys)
                _keyHandlers.Add(GE.InputService.AddKeyHandler("Car" + action, key, (Keys k, bool isPressed) =>
                {
                    _OnInputActionReceived(action, isPressed);
                    return true;
                }));
        }

        private void _OnGamepadThrottleChanged(float throttle)
        {
            // The value is negated here and again in OnDesiredThrottleAnalogChange: a gamepad
            // value of 0.6 becomes -0.6, then 0.6 forward.
            OnDesiredThrottleAnalogChange(-throttle);
        }

        public event Action ThrottleChanged = delegate { };

        public MagGlassButton MagGlassBtn { get; private set; }

        public event Action<XnaWindow> MagGlassButtonClicked = delegate { };

        /// <summary>
        /// Removes the key handlers, the gamepad registrations and the gamepad throttle
        /// subscription. It then disposes the gamepad input and the three wheels, which stops the
        /// accelerometer.
        /// </summary>
        public void Dispose()
        {
            foreach (var handler in _keyHandlers)
                GE.InputService.RemoveHandler(handler);
            _keyHandlers.Clear();
            GE.InputService.RemoveGamepadButtonHandler(_gamepadInputWindow);
            GE.InputService.GamepadStateChanged -= _OnGamepadStateChanged;
            _gamepadInput.ThrottleValueChanged -= _OnGamepadThrottleChanged;
            _gamepadInput.Dispose();
            _rotWheel.Dispose();
            _steeringWheel.Dispose();
            _accelWheel.Dispose();
        }

        private void _OnHornBtnPressed(ButtonBase button)
        {
        }

        private void _OnHornBtnReleased(ButtonBase button)
        {
        }

        public bool IsVisible
        {
            set
            {
                // Hides all three windows; if showing, ApplyPreferences then shows and places only
                // the chosen ones. This relies on _throttleWnd, which the constructor's call to
                // ApplyPreferences sets.
                foreach (var window in new[] { _rotatingWheelWnd, _dragWheelWnd, _throttleWnd })
                    window.IsVisible = false;
                if (value)
                    ApplyPreferences();
            }
        }

        /// <summary>
        /// Puts the window on the other side of its parent.
        /// </summary>
        private void FlipWindow(XnaWindow wnd)
        { 
            // Mirrors the window across the parent's width, keeping the gap. With a 1280 wide
            // parent, X 40 and width 300, X becomes 1280 - 40 - 300 = 940. Applying it twice
            // restores the position.
            wnd.X = wnd.Parent.Width - wnd.X - wnd.Width;
        }

        /// <summary>
        /// Shows the wheel and the throttle the player chose, where the player's hand wants them.
        /// </summary>
        public void ApplyPreferences()
        {
            var preferences = PMApplication.Preferences;
            _rotatingWheelWnd.IsVisible = preferences.ControlType == ControlsType.RotatingWheel;
            _dragWheelWnd.IsVisible = preferences.ControlType == ControlsType.DraggingWheel;
            // Any control type other than the two touch wheels means the accelerometer.
            _touchWheelControl = preferences.ControlType == ControlsType.RotatingWheel ? (IWheelControl)_rotWheel
                : preferences.ControlType == ControlsType.DraggingWheel ? (IWheelControl)_steeringWheel : _accelWheel;
            _accelWheel.Precision = preferences.AccelerometerPrecision;
            // Any throttle type but Drag uses the standard throttle, whose gearbox is on only for
            // the Standard type.
            _throttleWnd = preferences.ThrottleType == ThrottleType.Drag ? (XnaWindow)_dragThrottle : _standardThrottle;
            _standardThrottle.IsVisible = _throttleWnd == _standardThrottle;
            _dragThrottle.IsVisible = _throttleWnd == _dragThrottle;
            _standardThrottle.IsGearBoxEnabled = preferences.ThrottleType == ThrottleType.Standard;
            _allControlsFlipped = preferences.ControlsFlipped;
            // The accelerometer's running state is not changed here; it follows the new choice
            // only when IsActive is set again.
            _UpdateUIControls();
        }

        private void OnDesiredWheelAngleAnalogChange(float wheelAngle)
        {
            _desiredWheelAngleAnalog = MathHelper.Clamp(wheelAngle, -1, 1);
            // Only a nonzero value takes control back from the keys, so a report of 0 leaves the
            // keys in charge.
            if (wheelAngle != 0)
                _SetKeyInputActive(false);
        }

        /// <summary>
        /// The touch throttles give forward as negative, the way up the screen.
        /// </summary>
        private void OnDesiredThrottleAnalogChange(float throttle)
        {
            // Example: a touch value of -1.5 is negated to 1.5 and clamped to full forward, 1.
            _desiredThrottleAnalog = MathHelper.Clamp(-throttle, -MaxBkwdThrottle, MaxFwdThrottle);
            if (throttle != 0)
                _SetKeyInputActive(false);
        }

        /// <summary>
        /// Only active controls drive the car.
        /// </summary>
        public bool IsActive
        {
            set
            {
                _isActive = value;
                // Both touch wheels follow the flag whichever is shown. The accelerometer runs
                // only when it is the chosen wheel, so otherwise the sensor stays off.
                _rotWheel.IsEnabled = value;
                _steeringWheel.IsEnabled = value;
                _accelWheel.IsEnabled = value && _touchWheelControl == _accelWheel;
                if (!value)
                    Reset();
            }
        }

        /// <summary>
        /// The keys' input counts until an analog control moves.
        /// </summary>
        private void _SetKeyInputActive(bool isActive)
        {
            _isKeyInputActive = isActive;
        }

        private void _OnInputActionReceived(InputAction action, bool isPressed)
        {
            switch (action)
            {
                case InputAction.Throttle:
                    _isKeyThrottleDown = isPressed;
                    break;
                case InputAction.Brake:
                    _isKeyBrakeDown = isPressed;
                    break;
                case InputAction.WheelRight:
                    _isKeyRightDown = isPressed;
                    break;
                case InputAction.WheelLeft:
                    _isKeyLeftDown = isPressed;
                    break;
                case InputAction.MagGlass:
                    if (isPressed)
                        _OnMagGlassButtonClicked(MagGlassBtn);
                    // The magnifier fires on press only, and returns before the key-mode switch.
                    return;
                default:
                    return;
            }
            // A press, not a release, puts the keys in control, so releasing a key never hands
            // control to the analog inputs.
            if (isPressed)
                _SetKeyInputActive(true);
        }

        public void Update(TimeSpan elapsed)
        {
            float seconds = (float)elapsed.TotalSeconds;
            // Only the chosen wheel control is ticked; the accelerometer reports only while it is
            // enabled.
            if (_touchWheelControl == _rotWheel)
                _rotWheel.Update(elapsed);
            else if (_touchWheelControl == _steeringWheel)
                _steeringWheel.Update(elapsed);
            else
                _accelWheel.Update(elapsed);

            bool isThrottleKey = _isKeyThrottleDown || _isKeyBrakeDown;
            // At 60 updates a second, each update adds about 1/60, so the limiter reaches 1 after
            // about a second of holding. Releasing both keys drops it straight to 0.
            _keyboardThrottleLimiter = isThrottleKey ? Math.Min(1, _keyboardThrottleLimiter + seconds / KEY_THROTTLE_SECONDS) : 0;
            // Throttle alone gives +limiter, brake alone gives -limiter, and both together give 0.
            _desiredThrottleDigital = ((_isKeyThrottleDown ? MaxFwdThrottle : 0) - (_isKeyBrakeDown ? MaxBkwdThrottle : 0)) * _keyboardThrottleLimiter;
            float wheelTarget = (_isKeyRightDown ? 1 : 0) - (_isKeyLeftDown ? 1 : 0);
            float wheelStep = seconds / KEY_WHEEL_SECONDS;
            // Steps toward the key target at 2 per second. Holding right from 0 with 0.1 s updates
            // gives 0.2, 0.4 and so on, reaching 1.0 after 0.5 s. Releasing walks back to 0 the
            // same way, and holding both keys makes the target 0.
            _desiredWheelAngleDigital = _desiredWheelAngleDigital < wheelTarget ? Math.Min(_desiredWheelAngleDigital + wheelStep, wheelTarget)
                : Math.Max(_desiredWheelAngleDigital - wheelStep, wheelTarget);

            float throttle = _isKeyInputActive ? _desiredThrottleDigital : _desiredThrottleAnalog;
            // The wheel angle is taken on each update; only throttle changes raise an event.
            _currentWheelAngle = _isKeyInputActive ? _desiredWheelAngleDigital : _desiredWheelAngleAnalog;
            if (throttle != _currentThrottle)
            {
                _currentThrottle = throttle;
                ThrottleChanged();
            }
        }

        /// <summary>
        /// The wheel at the bottom left, the throttle at the bottom right, or the other way round
        /// when the controls are flipped; none above the lowest Y they may use.
        /// </summary>
        private void _UpdateUIControls()
        {
            // With a 720 tall parent the bottom is 680, unless _minY is larger. With _minY at 700,
            // the controls sit with their bottoms at 700.
            float bottom = Math.Max(_parentWnd.Height - MARGIN, _minY);
            foreach (var wheel in new[] { _rotatingWheelWnd, _dragWheelWnd })
                wheel.Position = new Vector2(MARGIN, bottom - wheel.Height);
            // Only the throttle in use is placed; the other keeps its old position while hidden.
            _throttleWnd.Position = new Vector2(_parentWnd.Width - MARGIN - _throttleWnd.Width, bottom - _throttleWnd.Height);
            if (_allControlsFlipped)
                foreach (var window in new[] { _rotatingWheelWnd, _dragWheelWnd, _throttleWnd })
                    FlipWindow(window);
        }

        public void Reset()
        {
            // Which input source is in control is left as it was. The key throttle limiter falls
            // to 0 on the next Update, as no key flag remains set.
            _desiredThrottleAnalog = _desiredThrottleDigital = _currentThrottle = 0;
            _desiredWheelAngleAnalog = _desiredWheelAngleDigital = _currentWheelAngle = 0;
            _isKeyThrottleDown = _isKeyBrakeDown = _isKeyLeftDown = _isKeyRightDown = false;
            _rotWheel.Reset();
            _dragThrottle.Reset();
            ResetStandardThrottle();
        }

        public void ResetStandardThrottle()
        {
            _standardThrottle.Reset();
        }

        #region Mag glass

        private bool CanUseMagGlass
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The magnifier button is enabled while the magnifier can be used.
        /// </summary>
        private void _UpdateMagGlass()
        {
            MagGlassBtn.IsEnabled = CanUseMagGlass;
        }

        /// <summary>
        /// The button's click and the M key both end here, and listeners get the button window.
        /// </summary>
        void _OnMagGlassButtonClicked(XnaWindow window)
        {
            MagGlassButtonClicked(window);
        }

        #endregion

        #region IThrottleControl

        /// <summary>
        /// Throttle sources report through ThrottleValueChanged; the controller negates each value
        /// and clamps it to -1..1.
        /// </summary>
        public interface IThrottleControl
        {
            event Action<float> ThrottleValueChanged;

            bool IsPressed
            {
                get;
            }
        }

        /// <summary>
        /// Wheel sources report through WheelValueChanged; the controller clamps each value to
        /// -1..1.
        /// </summary>
        public interface IWheelControl
        {
            event Action<float> WheelValueChanged;

            bool IsPressed
            {
                get;
            }
        }
        #endregion

        #region Gamepad

        /// <summary>
        /// A gamepad that goes away leaves the car with its wheel straight and no throttle.
        /// </summary>
        private void _OnGamepadStateChanged(bool isConnected)
        {
            if (!isConnected)
                _gamepadInput.RaiseValuesChanged();
        }
        #endregion
    }
}
