/*
 * Tests the GUI's touch handling, draw order, label measuring and image sizing against a TestGame.
 * Every test gets a fresh game and a root window set as the UI system's current root. _AddButton
 * places 200 by 80 buttons, and _Tap sends a press, a move and a release of one new touch after
 * running a frame.
 */
using System;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    public class GuiTests
    {
        private readonly TestGame _testGame = new TestGame();
        private readonly RootWindow _root = new RootWindow("test");
        private int _touchId;

        public GuiTests()
        {
            // The root spans the whole menu area and is made current, so injected touches reach
            // its children.
            _root.Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            GE.UiSystem.CurrentRoot = _root;
        }

        /// <summary>
        /// A button at (100, 100) covers x 100 to 300 and y 100 to 180, so the tests tap (150, 130)
        /// to hit it and (400, 400) to miss it.
        /// </summary>
        private SlicedButton _AddButton(Window parent, float x, float y)
        {
            var button = new SlicedButton("ui/menu_sliced_element.png", Color.Green, Color.Yellow, new Vector2(200, 80), 10, "Ok", GuiManager.DEFAULT_FONT);
            button.Position = new Vector2(x, y);
            parent.AddChild(button);
            return button;
        }

        /// <summary>
        /// A press and a release of one touch at these points, with a frame of the game first.
        /// </summary>
        private void _Tap(Vector2 pressAt, Vector2 releaseAt)
        {
            _testGame.Game.RunOneFrame();
            // A new id for each tap keeps its press from being taken as part of an earlier touch.
            _touchId++;
            GE.UiSystem.InjectTouch(_touchId, TouchState.Pressed, pressAt);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Moved, releaseAt);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, releaseAt);
        }

        [Fact]
        public void ButtonRaisesItsClickForATouchPressedAndReleasedOnIt()
        {
            var button = _AddButton(_root, 100, 100);
            var clicks = 0;
            button.Clicked += (window) => clicks++;

            _Tap(new Vector2(150, 130), new Vector2(150, 130));
            Assert.Equal(1, clicks);

            // A touch pressed off the button and released on it, or the reverse, gives no click.
            _Tap(new Vector2(400, 400), new Vector2(150, 130));
            _Tap(new Vector2(150, 130), new Vector2(400, 400));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void HiddenOrDisabledWindowsTakeNoTouch()
        {
            var panel = new Window("panel");
            _root.AddChild(panel);
            var button = _AddButton(panel, 100, 100);
            var presses = 0;
            var clicks = 0;
            button.Pressed += (b) => presses++;
            button.Clicked += (window) => clicks++;
            var tapPoint = new Vector2(150, 130);

            // Hiding the parent panel and disabling the button each stop both the press and the
            // click.
            panel.Hide();
            _Tap(tapPoint, tapPoint);
            panel.Show();
            button.IsEnabled = false;
            _Tap(tapPoint, tapPoint);
            Assert.Equal(0, presses);
            Assert.Equal(0, clicks);

            button.IsEnabled = true;
            _Tap(tapPoint, tapPoint);
            Assert.Equal(1, presses);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void TouchesGoToTheTopModalWindowAlone()
        {
            var button = _AddButton(_root, 100, 100);
            var clicks = 0;
            button.Clicked += (window) => clicks++;
            var modal = new Window("modal");
            var modalButton = _AddButton(modal, 600, 600);
            var modalClicks = 0;
            modalButton.Clicked += (window) => modalClicks++;

            _root.AddModalWindow(modal, false);
            _Tap(new Vector2(150, 130), new Vector2(150, 130));
            // The modal button at (600, 600) spans 600 to 800 by 600 to 680, so (650, 630) hits
            // it. Meanwhile the root button under the modal gets nothing.
            _Tap(new Vector2(650, 630), new Vector2(650, 630));
            Assert.Equal(0, clicks);
            Assert.Equal(1, modalClicks);

            GE.UiSystem.HideModal(modal);
            _Tap(new Vector2(150, 130), new Vector2(150, 130));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ChildrenDrawAboveTheirParentsAndLaterSiblingsAboveEarlierOnes()
        {
            // Positions are in GUI units, but pixels are read in screen units: a GUI offset n from
            // the origin lands at screen 100 + n × MenuScale.
            var origin = GE.UiSystem.ScreenToGui(new Vector2(100, 100));
            var parent = new SlicedImage("ui/menu_sliced_element.png", new Vector2(300, 300), 0, Color.Red);
            parent.Position = origin;
            parent.Size = new Vector2(300, 300);
            var child = new SlicedImage("ui/menu_sliced_element.png", new Vector2(200, 200), 0, Color.Lime);
            child.Size = new Vector2(200, 200);
            parent.AddChild(child);
            var sibling = new SlicedImage("ui/menu_sliced_element.png", new Vector2(100, 100), 0, Color.Blue);
            sibling.Position = origin;
            sibling.Size = new Vector2(100, 100);
            _root.AddChild(sibling);
            _root.AddChild(parent);
            // Sibling was added before parent, so only BringToFront puts it on top. The probes at
            // 50, 150 and 250 then see the blue sibling, the lime child over its parent, and the
            // red parent alone.
            sibling.BringToFront();

            _testGame.Game.RunOneFrame();
            var pixels = _testGame.RenderScenes();

            var scale = PlatformPreferences.MenuScale;
            Assert.Equal(Color.Blue, _testGame.PixelAt(pixels, new Vector2(100 + 50 * scale, 100 + 50 * scale)));
            Assert.Equal(Color.Lime, _testGame.PixelAt(pixels, new Vector2(100 + 150 * scale, 100 + 150 * scale)));
            Assert.Equal(Color.Red, _testGame.PixelAt(pixels, new Vector2(100 + 250 * scale, 100 + 250 * scale)));
        }

        [Fact]
        public void LabelMeasuresAndWrapsItsTextWithTheBitmapFont()
        {
            var font = GE.BitmapFontManager[GuiManager.DEFAULT_FONT].FontFile;
            // The expected width adds each character's XAdvance scaled by its ScaleX; the label's
            // measured size is compared against this sum.
            Func<string, float> width = text =>
            {
                var sum = 0f;
                foreach (var c in text)
                    sum += font.Chars.Find(fc => fc.ID == c).XAdvance * font.Chars.Find(fc => fc.ID == c).ScaleX;
                return sum;
            };
            var label = new Label(GuiManager.DEFAULT_FONT, "Parking Mania");
            Assert.Equal(width("Parking Mania"), label.Size.X, 3);
            Assert.Equal(font.Common.LineHeight, label.Size.Y);

            // "Parking" alone fits the width, "Parking Mania" does not: two rows.
            label.Size = new Vector2(width("Parking") + 10, 0);
            label.IsMultiline = true;
            Assert.Equal(width("Parking") + 10, label.Size.X, 3);
            Assert.Equal(2 * font.Common.LineHeight, label.Size.Y);
        }

        private class CopiedLabel : Label
        {
            public void CopyTo(Label clone)
            {
                // CloneParamsTo is protected, so this subclass exists to call it from the test.
                CloneParamsTo(clone);
            }
        }

        [Fact]
        public void LabelWithoutTextAndImageWithoutPictureKeepTheirSettings()
        {
            // The label has no text when its settings are copied to the clone, and setting text on
            // the clone afterwards must still work.
            var label = new CopiedLabel();
            label.TextAlignmentH = HorizontalAlignment.Center;
            var clone = new Label();
            label.CopyTo(clone);
            clone.Text = "Ok";
            Assert.Equal("Ok", clone.Text);

            var image = new Image();
            // FixedSize is set before the picture, and the size stays 40 by 30 rather than
            // following the picture.
            image.FixedSize = new Vector2(40, 30);
            image.Picture = GE.ImageManager["ui/menu_sliced_element.png"];
            Assert.Equal(new Vector2(40, 30), image.Size);
        }
    }
}
