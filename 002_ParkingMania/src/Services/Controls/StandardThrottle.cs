/*
 * Gives the car two touch pedals, an accelerator and a brake, plus a gear box button, and sends
 * one throttle value to ThrottleValueChanged listeners. InitControl must run first: it sizes the
 * control, places the pedal and gear images, and hooks each pedal's touch events. The value is how
 * deep the finger is in the control, from 0 to 1, with a sign set by the pedal and the current
 * gear. Releasing a pedal sends 0. Clicking the enabled gear box steps the gear and sends the last
 * value again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Input;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using Ixrivan.Engine;
using ParkingMania.States.MapMenu;
using Element = Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Services.Controls
{
    public class StandardThrottle : Window, CarInputController.IThrottleControl
    {
        public StandardThrottle() {}
        
        #region Data Members
            private float _scale = 0.4f;
            /// <summary>
            /// Margin used by _OffsetXywh: it is always added to Y, and is added to or taken from
            /// X.
            /// </summary>
            private float _offset = 20;

            private Action<float> _valueChanged;
            public event Action<float> ThrottleValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }
            
            /// <summary>
            /// At most one of the two is set at a time, because a press is taken only while neither
            /// pedal holds a touch.
            /// </summary>
            private Touch _accelCaptureTouch;
            private Touch _brakeCaptureTouch;

            private Element.Image _accel;
            private Element.Image _brake;

            public bool IsPressed { get; private set; }

            private GearBoxButton _gearBox;
            private Element.Image _gearShift;

            private LevelModel _levelModel;
            /// <summary>
            /// The gear starts in Drive; the sign of each pedal's value depends on it.
            /// </summary>
            private GearBoxState _gearBoxState = GearBoxState.Drive;

            /// <summary>
            /// The last value sent to listeners, kept so a gear change can send it again.
            /// </summary>
            private float _currentThrottleValue;

            private bool _isFlipped;
        #endregion    

        #region Init & Dispose
            public void InitControl(LevelModel levelModel)
            {
                _levelModel = levelModel;

                // The control is 1.3 touch sizes wide and one touch size high.
                Size = CarInputController.TouchSize * new Vector2(1.3f, 1f);

                // With a touch size of 100 by 100, _OffsetXywh turns (60, 35) into (80, 55), so
                // the accelerator sits right of the brake, which goes to (15, 55).
                _accel = new Element.Image()
                {
                    Position = _OffsetXywh(new Vector2(CarInputController.TouchSize.X * 0.6f, CarInputController.TouchSize.Y * 0.35f), true),
                    Picture = GE.ImageManager["controls/standard/acc"],
                    FixedSize = CarInputController.TouchSize * 0.58f,
                    Parent = this
                };

                _brake = new Element.Image()
                {
                    Position = _OffsetXywh(new Vector2(0, CarInputController.TouchSize.Y * 0.35f), true) - new Vector2(5, 0),
                    Picture = GE.ImageManager["controls/standard/break"],
                    FixedSize = CarInputController.TouchSize * 0.58f,
                    Parent = this
                };

                // The gear box is 30% of the touch size. The notice image over it is 20% larger
                // and moved back by a tenth of the box size, so it is centred on the box.
                Vector2 gearSize = CarInputController.TouchSize * 0.3f;

                _gearBox = new GearBoxButton()
                {
                    Position = new Vector2(CarInputController.TouchSize.X * 0.08f, 10),
                    Size = gearSize,
                    DisabledTexture = _gearBoxState.GetTexture(),
                    Parent = this
                };
                _gearBox.Clicked += _OnGearBoxClicked;

                _gearShift = new Element.Image()
                {
                    Position = _gearBox.Position - (gearSize * 0.1f),
                    Picture = GE.ImageManager["controls/standard/gearbox_notice"],
                    FixedSize = gearSize * 1.2f,
                    Parent = this,
                    IsEnabled = false
                };

                _accel.TouchEvent += _OnAccelTouchEvent;
                _brake.TouchEvent += _OnBrakeTouchEvent;
                _accel.IsHandlingInput = true;
                _brake.IsHandlingInput = true;
                // The gear box starts disabled; IsGearBoxEnabled turns it on.
                _gearBox.IsEnabled = false;

                IsFlipped = PMApplication.Preferences.ControlsFlipped;
            }

            public void Reset() 
            {
                // Only the pedal pictures return to their released look; the gear and the last
                // sent value stay as they are.
                _accel.Picture = GE.ImageManager["controls/standard/acc"];
                _brake.Picture = GE.ImageManager["controls/standard/break"];
            }

            public bool IsFlipped 
            {
                set
                {
                    _isFlipped = value;

                    // Flipped, the accelerator is on the left.
                    var left = _brake.Position.X;
                    // With the InitControl positions from the example above, 80 and 15: unflipped
                    // leaves them where they are, and flipped puts the accelerator at 15 and the
                    // brake at 80, since the brake's new X is taken after the accelerator has
                    // moved.
                    var right = Math.Max(_accel.Position.X, _brake.Position.X);
                    _accel.Position = new Vector2(value ? Math.Min(_accel.Position.X, left) : right, _accel.Position.Y);
                    _brake.Position = new Vector2(value ? right : Math.Min(_accel.Position.X, left), _brake.Position.Y);
                }
            }

            /// <summary>
            /// With the gear box enabled the gear is changed by touching it; else the brake
            /// pedal brakes, then reverses.
            /// </summary>
            public bool IsGearBoxEnabled
            {
                set { _gearBox.IsEnabled = value; }
            }

            /// <summary>
            /// How far down the control the finger is, from 0 at its top to 1 at its bottom.
            /// </summary>
            private float _TouchDepth(Touch touch)
            {
                var bounds = RenderNode.WorldBounds;
                // Example: in a control 100 high, a touch 25 below its top gives 0.25; touches
                // past either edge give 0 or 1.
                return MathHelper.Clamp((touch.Position.Y - bounds.MinY) / bounds.Height, 0, 1);
            }

            private Vector2 _OffsetXywh(Vector2 pos, bool isOut)
            {
                // With isOut false, X moves left by _offset instead of right.
                return new Vector2(pos.X + (isOut ? +_offset : -_offset), pos.Y + _offset);
            }


        #endregion
        
        #region UI Handlers
            private void _OnAccelTouchEvent(Window sender, Touch touch)
            {
                // A press is captured only while no pedal holds a touch, so the two pedals never
                // drive at the same time.
                if (touch.State == TouchState.Pressed && _accelCaptureTouch == null && _brakeCaptureTouch == null)
                {
                    _accelCaptureTouch = touch;
                }

                if (_accelCaptureTouch != null)
                {
                    // In Drive the accelerator gives a negative value. Touching halfway down the
                    // control gives 0.5 * -1 = -0.5.
                    int dir = _gearBoxState == GearBoxState.Drive ? -1 : 1;
                    _accel.Picture = GE.ImageManager["controls/standard/acc_on"];
                    UpdateUIControl(_TouchDepth(touch) * dir);
                } 

                // The release clears the capture and sends 0 after the value for the same event
                // has already gone out.
                if (touch.State == TouchState.Released)
                {
                    _accelCaptureTouch = null;
                    _accel.Picture = GE.ImageManager["controls/standard/acc"];
                    UpdateUIControl(0);
                }
                // True while either pedal holds a touch.
                IsPressed = _brakeCaptureTouch != null || _accelCaptureTouch != null;
            }

            private void _OnBrakeTouchEvent(Window sender, Touch touch)
            {
                if (touch.State == TouchState.Pressed && _brakeCaptureTouch == null && _accelCaptureTouch == null)
                {
                    _brakeCaptureTouch = touch;
                }

                if (_brakeCaptureTouch != null)
                {
                    // The brake's sign is the reverse of the accelerator's: positive in Drive and
                    // negative in any other gear.
                    int dir = _gearBoxState == GearBoxState.Drive ? 1 : -1;
                    _brake.Picture = GE.ImageManager["controls/standard/break_on"];
                    UpdateUIControl(_TouchDepth(touch) * dir);
                }

                if (touch.State == TouchState.Released)
                {
                    _brakeCaptureTouch = null;
                    _brake.Picture = GE.ImageManager["controls/standard/break"];
                    UpdateUIControl(0);
                }
                IsPressed = _brakeCaptureTouch != null || _accelCaptureTouch != null;
            }

            private void _OnGearBoxClicked(Window window)
            {
                // The gear cycles: it steps up until Reverse, then wraps back to Drive.
                _gearBoxState = _gearBoxState < GearBoxState.Reverse ? _gearBoxState + 1 : GearBoxState.Drive;
                _gearBox.DisabledTexture = _gearBoxState.GetTexture();
                // Sends the last value again so listeners hear of the gear change without waiting
                // for a new touch.
                UpdateUIControl(_currentThrottleValue);
            }

            private void _ActionReceived(GearBoxState state)
            {
                if (_gearBoxState != state)
                {
                    _gearBoxState = state;
                    _gearBox.DisabledTexture = _gearBoxState.GetTexture();
                    _gearShift.IsEnabled = true;
                    GE.SchedulerService.Add(TimeSpan.FromSeconds(0.3f), () => _gearShift.IsEnabled = false);
                    UpdateUIControl(_currentThrottleValue);
                }
            }
            
            public void UpdateUIControl(float currentThrottleValue)
            {
                if (_valueChanged != null)
                {
                    _valueChanged(currentThrottleValue);
                    // Kept only when a listener received the value.
                    _currentThrottleValue = currentThrottleValue;
                }
            }
        #endregion
    }
}
