/*
 * Turns a vertical drag on a bar into a throttle value from -1 to 1 and sends it to
 * ThrottleValueChanged listeners. InitControl must run first: it builds the bar and the pedal
 * image, works out the pedal's idle, full throttle and full reverse heights, and hooks the bar's
 * touch events. A press on the bar captures the touch, and each event while a touch is held moves
 * the pedal under the finger and sends a value. Values close to idle are sent as 0, and a release
 * puts the pedal back at idle and sends 0.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Scenes;
using ParkingMania.Services.Data;
using Ixrivan.Engine;
using ParkingMania.States.MapMenu;
using Element = Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Services.Controls
{
    public class DragThrottle : Window, CarInputController.IThrottleControl
    {
        #region Fields
            /// <summary>
            /// Holds the listeners; UpdateUIControl calls it only when at least one is attached.
            /// </summary>
            private Action<float> _valueChanged;
            public event Action<float> ThrottleValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }
            
            /// <summary>
            /// The touch that holds the pedal, or null while none does; while it is set, touch
            /// events on the bar move the pedal.
            /// </summary>
            private Touch _capturedTouch;
            
            public bool IsPressed { get; private set; }

            private Element.Image _bar;
            private Element.Image _pedal;
            /// <summary>
            /// Pedal tops measured down from the control's top edge: full reverse at 0, idle in the
            /// middle, full throttle at the bottom, where the pedal's lower edge meets the bar's.
            /// </summary>
            private float _pedalFullThrottleY;
            private float _pedalIdleY;
            private float _pedalFullReverseY;

            private float _idleDeadZone;

            private bool _isFlipped;
        #endregion    

        #region Init
            /// <summary>
            /// The pedal's height on the bar.
            /// </summary>
            private const float PEDAL_HEIGHT = 60;

            public DragThrottle() { }

            public void InitControl()
            {
                // The bar fills the whole control, 45% of the touch size wide and the full touch
                // size high.
                Size = CarInputController.TouchSize * new Vector2(0.45f, 1f);
                _bar = new Element.Image() { Position = Vector2.Zero,
                                                Picture = GE.ImageManager["controls/throttle/throttle"],
                                                FixedSize = Size,
                                                Parent = this };

                _pedal = new Element.Image() { Position = Vector2.Zero,
                                                Picture = GE.ImageManager["controls/throttle/pedal"],
                                                FixedSize = new Vector2(Size.X, PEDAL_HEIGHT),
                                                Parent = this };

                // With a control 260 high and the 60 high pedal, idle is at 100 and full throttle
                // at 200.
                _pedalIdleY = (Size.Y - _pedal.Size.Y) / 2;
                _pedalFullThrottleY = Size.Y - _pedal.Size.Y;
                _pedalFullReverseY = 0;

                // It is divided by _pedalFullThrottleY when used, so with the heights above (touch
                // height 260) any value with a magnitude under 32.5 / 200 = 0.1625 counts as idle.
                _idleDeadZone = CarInputController.TouchSize.Y * 0.125f; // 12.5% of the touch size
                
                _bar.TouchEvent += _OnTouchEvent;
                _bar.IsHandlingInput = true;
                // Reset puts the pedal at idle before IsFlipped reads its Y.
                Reset();

                IsFlipped = PMApplication.Preferences.ControlsFlipped;
            }

            public void Reset()
            {
                _pedal.Position = new Vector2(0, _pedalIdleY);
            }

            public bool IsFlipped 
            {
                set
                {
                    _isFlipped = value;

                    // The pedal is as wide as the bar, so the control looks the same either way.
                    _pedal.Position = new Vector2(value ? Size.X - _pedal.Size.X : 0, _pedal.Position.Y);
                }
            }
        #endregion
        
        #region UI Handlers
            private void _OnTouchEvent(Window sender, Touch touch)
            {
                // Only a touch that starts on the bar is captured. A later press replaces the
                // touch that was held before.
                if (touch.State == TouchState.Pressed)
                {
                    _capturedTouch = touch;
                }

                if (_capturedTouch != null)
                {
                    // The finger's position relative to the control's top left. It is then raised
                    // by half the pedal height so the pedal's centre follows the finger, and
                    // clamped between full reverse and full throttle.
                    Vector2 relativePosition = touch.Position - new Vector2(RenderNode.WorldBounds.MinX, RenderNode.WorldBounds.MinY);
                    relativePosition.Y = Math.Max(_pedalFullReverseY, Math.Min(_pedalFullThrottleY, relativePosition.Y - (_pedal.Size.Y / 2)));
                    _pedal.Position = new Vector2(_pedal.Position.X, relativePosition.Y);
                    // Worked with idle 100 and full throttle 200: a pedal top at 150 gives (100 -
                    // 150) / (100 - 200) = 0.5, at 200 it gives 1 and at 0 it gives -1, so
                    // dragging down drives forward and dragging up reverses.
                    float throttleValue = (_pedalIdleY - _pedal.Position.Y) / (_pedalIdleY - _pedalFullThrottleY);
                    throttleValue = Math.Max(-1, Math.Min(1, throttleValue));
                    // Any value nearer 0 than the dead zone ratio is sent as exactly 0.
                    if (Math.Abs(throttleValue) < _idleDeadZone / _pedalFullThrottleY)
                    {
                        throttleValue = 0;
                    }
                    UpdateUIControl(throttleValue);
                }

                // The touch is released when it ends: the pedal goes back to idle and 0 is sent.
                if (touch.State == TouchState.Released)
                {
                    _capturedTouch = null;
                    Reset();
                    UpdateUIControl(0);
                }

                // Set after both steps, so it is false once a release has been handled.
                IsPressed = _capturedTouch != null;
            }
            
            /// <summary>
            /// Public, so callers can push a value to the listeners directly; with no listener
            /// attached nothing happens.
            /// </summary>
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
