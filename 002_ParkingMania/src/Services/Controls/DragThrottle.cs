using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Helpers;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Scenes;
using ParkingMania.Services.Data;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Touch throttle where a pedal image is dragged along a vertical bar. The pedal's centre maps
    /// to a value in [-1, 1], with 0 at the middle of the bar.
    /// </summary>
    public class DragThrottle : Window, CarInputController.IThrottleControl
    {
        #region Fields
            private Action<float> _valueChanged;
            public event Action<float> ThrottleValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }
            
            private Touch _capturedTouch;
            
            public bool IsPressed { get; private set; }

            private Element.Image _bar;
            private Element.Image _pedal;
            private float _pedalFullThrottleY;
            private float _pedalIdleY;
            private float _pedalFullReverseY;

            private float _idleDeadZone;

            private bool _isFlipped;
        #endregion    

        #region Init
            public DragThrottle() { }

            public void InitControl()
            {
                _bar = new Element.Image() { Position = new Point(0, 0),
                                                Size = Manager.TouchSize,
                                                Texture = Manager.Resource.GetTexture("controls/throttle/throttle"),
                                                Parent = this };
                _bar.RepeatMode = Element.Image.ImageRepeatMode.Scaled;
                _bar.RepeatSize = Manager.TouchSize;

                _pedal = new Element.Image() { Position = new Point(0, 0),
                                                Size = new Point(Size.X, INPUT.PEDAL_HEIGHT),
                                                Texture = Manager.Resource.GetTexture("controls/throttle/pedal"),
                                                Parent = this };

                // Idle keeps the pedal centred. With Size.Y 200 and a pedal 40 high, idle is at 80
                // and full throttle at 160.
                _pedalIdleY = (Size.Y - _pedal.Size.Y) / 2;
                _pedalFullThrottleY = (float)Size.Y - _pedal.Size.Y;
                _pedalFullReverseY = 0;

                // The dead zone is compared against the value as a fraction of
                // _pedalFullThrottleY, not of the idle-to-full span.
                _idleDeadZone = Manager.TouchSize.Y * 0.125f; // 12.5% of the touch size
                
                _bar.TouchEvent += _OnTouchEvent;

                IsFlipped = Manager.Instance.GetService<GamePreferences>().ControlsFlipped;
            }

            public void Reset()
            {
                _pedal.Position = new Point(0, _pedalIdleY);
            }

            public bool IsFlipped 
            {
                set
                {
                    _isFlipped = value;

                    // The mirror point is the outer corner picked by the anchor, so a flipped
                    // control mirrors onto the opposite side.
                    Point flipPoint = new Point(Position + (Anchor == TouchInputAnchor.LeftBottom ? Size.RightBottom : Size.RightTop));
                    if (value)
                    {
                        _bar.FlipPointHorizontal = flipPoint;
                        _pedal.FlipPointHorizontal = flipPoint;
                        // Moving the pedal to the right edge keeps it inside the bar once
                        // mirrored. Only X changes, so the current throttle position is kept.
                        _pedal.Position = new Point(Size.X - _pedal.Size.X, _pedal.Position.Y);
                    }
                    else
                    {
                        _bar.FlipPoint = null;
                        _pedal.FlipPoint = null;
                        _pedal.Position = new Point(0, _pedal.Position.Y);
                    }
                }
            }
        #endregion
        
        #region UI Handlers
            private void _OnTouchEvent(Window sender, Touch touch)
            {
                // Only a touch that starts on the bar is captured. A later BeganHere replaces the
                // touch that was held before.
                if (touch.BeganHere)
                {
                    _capturedTouch = touch;
                }

                if (_capturedTouch != null)
                {
                    Point relativePosition = _capturedTouch.Position - Position;
                    // The pedal is centred on the finger and clamped between full reverse (0) and
                    // full throttle.
                    relativePosition.Y = Math.Max(_pedalFullReverseY, Math.Min(_pedalFullThrottleY, relativePosition.Y - (_pedal.Size.Y / 2)));
                    _pedal.Position = new Point(_pedal.Position.X, relativePosition.Y);
                    // The value is positive when the pedal sits above idle and negative below it.
                    // With idle 80 and full 160, a pedal at 120 gives (80-120)/(80-160) = 0.5.
                    float throttleValue = (_pedalIdleY - _pedal.Position.Y) / (_pedalIdleY - _pedalFullThrottleY);
                    throttleValue = Math.Max(-1, Math.Min(1, throttleValue));
                    // Small offsets around idle snap to exactly 0, so a resting finger does not
                    // creep the car.
                    if (Math.Abs(throttleValue) < _idleDeadZone / _pedalFullThrottleY)
                    {
                        throttleValue = 0;
                    }
                    UpdateUIControl(throttleValue);
                }

                // The touch is released when it ends, is cancelled, or lies outside the render
                // bounds. Reset only moves the pedal back to idle and sends no 0 value.
                if (touch.End || touch.Canceled || (touch.Position * -1 > Manager.Render2D.CalcBounds().RightTop))
                {
                    _capturedTouch = null;
                    Reset();
                }

                // Set after the release check, so IsPressed is already false in the same event
                // that ends the touch.
                IsPressed = _capturedTouch != null;
            }
            
            public void UpdateUIControl(float currentThrottleValue)
            {
                if (_valueChanged != null)
                {
                    _valueChanged(currentThrottleValue);
                }
            }
        #endregion
    }
}
