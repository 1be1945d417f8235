using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Helpers;
using Ixrivan.Engine.Services.Input;
using ParkingMania.Model;
using ParkingMania.Services.Data;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Two-pedal throttle with a gear box. The finger's height on either pedal sets the magnitude,
    /// and the gear sets the sign.
    /// </summary>
    public class StandardThrottle : Window, CarInputController.IThrottleControl
    {
        public StandardThrottle() {}
        
        #region Data Members
            /// <summary>
            /// 0.4 scale.
            /// </summary>
            private float _scale = 0.4f;
            /// <summary>
            /// Inset in pixels applied by _OffsetXywh to X and Y.
            /// </summary>
            private float _offset = 20;

            private Action<float> _valueChanged;
            public event Action<float> ThrottleValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }
            
            private Touch _accelCaptureTouch;
            private Touch _brakeCaptureTouch;

            private Element.Image _accel;
            private Element.Image _brake;

            public bool IsPressed { get; private set; }

            private Element.Button _gearBox;
            private Element.Image _gearShift;

            private LevelModel _levelModel;
            private GearBoxState _gearBoxState = GearBoxState.Forward;

            private float _currentThrottleValue;

            private bool _isFlipped;
        #endregion    

        #region Init & Dispose
            public void InitControl(LevelModel levelModel)
            {
                _levelModel = levelModel;

                Size = Manager.TouchSize;

                _accel = new Element.Image()
                {
                    Position = _OffsetXywh(Point.Zero, true),
                    Size = Manager.TouchSize * 0.58f,
                    Texture = Manager.Resource.GetTexture("controls/standard/acc"),
                    Parent = this
                };

                _brake = new Element.Image()
                {
                    Position = _OffsetXywh(Point.Zero, true) - new Point(5, 0),
                    Size = Manager.TouchSize * 0.58f,
                    Texture = Manager.Resource.GetTexture("controls/standard/break"),
                    Parent = this
                };

                Point gearSize = Manager.TouchSize * 0.5f;

                _gearBox = new Element.Button(_OnGearBoxClicked)
                {
                    Position = new Point(Manager.TouchSize.X * 0.08f, 10),
                    Size = gearSize,
                    Texture = Manager.Resource.GetTexture("controls/standard/forward"),
                    DisabledTexture = _gearBoxState.GetTexture(),
                    Parent = this
                };

                _gearShift = new Element.Image()
                {
                    Position = _gearBox.Position - (gearSize * 0.1f),
                    Size = gearSize * 1.2f,
                    Texture = Manager.Resource.GetTexture("controls/standard/gearbox_notice"),
                    Parent = this,
                    IsEnabled = false
                };

                _accel.TouchEvent += _OnAccelTouchEvent;
                _brake.TouchEvent += _OnBrakeTouchEvent;
                // The gear box starts disabled and shows DisabledTexture, which is why a state
                // change swaps that texture.
                _gearBox.IsEnabled = false;

                IsFlipped = Manager.Instance.GetService<GamePreferences>().ControlsFlipped;
            }

            public void Reset() 
            {
                _accel.Texture = Manager.Resource.GetTexture("controls/standard/acc");
                _brake.Texture = Manager.Resource.GetTexture("controls/standard/break");
            }

            public bool IsFlipped 
            {
                set
                {
                    _isFlipped = value;

                    Point flipPoint = new Point(Position + (Anchor == TouchInputAnchor.LeftBottom ? Size.RightBottom : Size.RightTop));
                    if (value)
                    {
                        _accel.FlipPointHorizontal = flipPoint;
                        _brake.FlipPointHorizontal = flipPoint;
                    }
                    else
                    {
                        _accel.FlipPoint = null;
                        _brake.FlipPoint = null;
                    }
                }
            }

            /// <summary>
            /// Inset from pos by _offset. X moves right when isOut is true and left when it is
            /// false, and Y always moves down.
            /// </summary>
            private Point _OffsetXywh(Point pos, bool isOut)
            {
                return new Point(pos.X + (isOut ? +_offset : -_offset), pos.Y + _offset);
            }


        #endregion
        
        #region UI Handlers
            private void _OnAccelTouchEvent(Window sender, Touch touch)
            {
                // Only one pedal can be held at a time. A touch on the other pedal is ignored
                // until this one is released.
                if (touch.BeganHere && _accelCaptureTouch == null && _brakeCaptureTouch == null)
                {
                    _accelCaptureTouch = touch;
                }

                if (_accelCaptureTouch != null)
                {
                    // In Forward the accelerator gives a negative value. Touching halfway down the
                    // control gives 0.5 * -1 = -0.5.
                    int dir = _gearBoxState == GearBoxState.Forward ? -1 : 1;
                    _accel.Texture = Manager.Resource.GetTexture("controls/standard/acc_on");
                    // The current touch's position is used here, not the captured one.
                    UpdateUIControl((touch.GlobalPosition.Y - Position.Y) / Size.Y * dir);
                } 

                // End and cancel are checked after the value is sent, so releasing sends a value
                // and then 0.
                if (touch.End || touch.Canceled)
                {
                    _accelCaptureTouch = null;
                    _accel.Texture = Manager.Resource.GetTexture("controls/standard/acc");
                    UpdateUIControl(0);
                }
                IsPressed = _brakeCaptureTouch != null || _accelCaptureTouch != null;
            }

            private void _OnBrakeTouchEvent(Window sender, Touch touch)
            {
                if (touch.BeganHere && _brakeCaptureTouch == null && _accelCaptureTouch == null)
                {
                    _brakeCaptureTouch = touch;
                }

                if (_brakeCaptureTouch != null)
                {
                    // The brake uses the opposite sign to the accelerator in the same gear.
                    int dir = _gearBoxState == GearBoxState.Forward ? 1 : -1;
                    _brake.Texture = Manager.Resource.GetTexture("controls/standard/break_on");
                    UpdateUIControl((touch.GlobalPosition.Y - Position.Y) / Size.Y * dir);
                }

                if (touch.End || touch.Canceled)
                {
                    _brakeCaptureTouch = null;
                    _brake.Texture = Manager.Resource.GetTexture("controls/standard/break");
                    UpdateUIControl(0);
                }
                IsPressed = _brakeCaptureTouch != null || _accelCaptureTouch != null;
            }

            private void _OnGearBoxClicked(Window window)
            {
                // The gear cycles: it steps up until Reverse, then wraps back to Forward.
                GearBoxState newState = _gearBoxState < GearBoxState.Reverse ? _gearBoxState + 1 : GearBoxState.Forward;
                _gearBoxState = newState;
                _gearBox.DisabledTexture = _gearBoxState.GetTexture();
                // The last value is sent again so the listener sees the new gear straight away.
                // The value is not re-signed for the new gear.
                UpdateUIControl(_currentThrottleValue);
            }

            private void _ActionReceived(GearBoxState state)
            {
                if (_gearBoxState != state)
                {
                    _gearBoxState = state;
                    _gearBox.DisabledTexture = _gearBoxState.GetTexture();
                    _gearShift.IsEnabled = true;
                    // The shift notice shows for 0.3 s only when the state actually changes.
                    SchedulerAdd(0.3f, () => _gearShift.IsEnabled = false);
                    UpdateUIControl(_currentThrottleValue);
                }
            }
            
            public void UpdateUIControl(float currentThrottleValue)
            {
                if (_valueChanged != null)
                {
                    _valueChanged(currentThrottleValue);
                    // The value is stored only when someone is listening, so a gear change before
                    // subscription resends 0.
                    _currentThrottleValue = currentThrottleValue;
                }
            }
        #endregion
    }
}
