using System.Collections.Generic;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Io;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using ParkingMania.Parts;
using XnaWindow = Ixrivan.Engine.Gui.Window;
using ParkingMania.Model.ExtraBonuses;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework.Input;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Turns touch, tilt, gamepad and key input into throttle and wheel angle values for the
    /// player's car. Analog and digital inputs each keep their own desired value.
    /// </summary>
    public class CarInputController
    {
        /// <summary>
        /// Forward and reverse throttle are both capped at full scale.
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
        private float _keyboardThrottleLimiter;
        /// <summary>
        /// Each action can be bound to several keys, and any one of them triggers it.
        /// </summary>
        private readonly List<Keys> KEYS_THROTTLE;
        private readonly List<Keys> KEYS_BRAKE;
        private readonly List<Keys> KEYS_WHEELRIGHT;
        private readonly List<Keys> KEYS_WHEELLEFT;
        private readonly List<Keys> KEYS_BOOSTER;
        private float _minY;
        private GamepadInputWindow _gamepadInputWindow;

        #region Data Contracts

        /// <summary>
        /// Logical actions that raw keys or gamepad buttons are mapped to. None means an input with
        /// no action.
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
        /// minY is stored as the lowest screen Y the controls use. The other arguments are not used
        /// here.
        /// </summary>
        public CarInputController(
            LevelModel levelModel,
            XnaWindow parentWnd,
            Vector2 pauseButtonRightBottom = new Vector2(),
            float minY = 0                 )
        {
            _minY = minY;
        }

        public event Action ThrottleChanged = delegate { };

        public MagGlassButton MagGlassBtn { get; private set; }

        public event Action<XnaWindow> MagGlassButtonClicked = delegate { };

        public void Dispose()
        {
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
            }
        }

        private void FlipWindow(XnaWindow wnd)
        { 
        }

        public void ApplyPreferences()
        {
        }

        private void OnDesiredWheelAngleAnalogChange(float wheelAngle)
        {
        }

        private void OnDesiredThrottleAnalogChange(float throttle)
        {
        }

        public bool IsActive
        {
            set
            {
            }
        }

        private void _SetKeyInputActive(bool isActive)
        {
        }

        private void _OnInputActionReceived(InputAction action, bool isPressed)
        {
        }

        public void Update(TimeSpan elapsed)
        {
        }

        private void _UpdateUIControls()
        {
        }

        public void Reset()
        {
        }

        public void ResetStandardThrottle()
        {
        }

        #region Mag glass

        /// <summary>
        /// Always true here, so the magnifier button is always enabled.
        /// </summary>
        private bool CanUseMagGlass
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// MagGlassBtn is never assigned in this class, so calling this leaves it null and the call
        /// throws.
        /// </summary>
        private void _UpdateMagGlass()
        {
            MagGlassBtn.Enabled = CanUseMagGlass;
        }

        void _OnMagClassButtonClicked(XnaWindow window)
        {
        }

        #endregion

        #region IThrottleControl

        public interface IThrottleControl
        {
            event Action<float> ThrottleValueChanged;

            bool IsPressed
            {
                get;
            }
        }

        /// <summary>
        /// A steering source reports changes through WheelValueChanged. IsPressed tells whether the
        /// source is being held at the moment.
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

        private void _OnGamepadStateChanged(bool isConnected)
        {
        }
        #endregion
    }
}
