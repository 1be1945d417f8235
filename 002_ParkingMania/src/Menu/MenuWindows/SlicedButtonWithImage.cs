/*
 * Puts an image on a sliced button. With no text the image is centred. With text, a label sits at
 * the bottom and the image is centred in the space above it.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A sliced button with an image on it and, when it has a text, a label under the image.
    /// </summary>
    public class SlicedButtonWithImage : SlicedButton
    {
        public SlicedButtonWithImage(string slicedImage, Color normalColor, Color pressedColor, Vector2 size, string image, string text = null)
            : base(slicedImage, normalColor, pressedColor, size, MenuPresets.SlicedButtonOffset)
        {
            Image = new Image(image);
            AddChild(Image);
            if (text == null)
            {
                // This branch is taken only for null; an empty string still gets a label.
                Image.PlaceInCenterOfParent();
                return;
            }
            Label = new Label(MenuPresets.Font23, text);
            Label.NormalTextColor = Color.White;
            AddChild(Label);
            // The label sits above the bottom edge by the same offset used for the button's
            // slices.
            Label.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Bottom);
            // The image is centred between the top and the label's top. With Label.Y = 100 and an
            // image 60 high, its top is at 20, leaving 20 above the label.
            Image.SetPosition(0, (Label.Y - Image.Height) / 2, WindowHAlign.Center, WindowVAlign.Top);
        }

        /// <summary>
        /// `new` hides the base member named Image. Code that holds the button as a SlicedButton
        /// reaches the base member, not this one.
        /// </summary>
        public new Image Image { get; private set; }

        public Label Label { get; private set; }
    }
}
