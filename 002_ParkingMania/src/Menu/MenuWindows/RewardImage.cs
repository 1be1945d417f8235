/*
 * Stacks a reward's picture above a label with its amount.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A reward's picture with its amount under it.
    /// </summary>
    public class RewardImage : Window
    {
        private static readonly Vector2 PICTURE_SIZE = new Vector2(160, 160);

        public RewardImage(Reward reward)
            : base("RewardImage")
        {
            var picture = new Image(reward.PictureName);
            picture.FixedSize = PICTURE_SIZE;
            AddChild(picture);
            // An amount of 3 reads "x3".
            var amount = new Label(MenuPresets.Font25, "x" + reward.Amount);
            amount.NormalTextColor = Color.Black;
            AddChild(amount);
            // The size is set after the label is added, so its Height is known. With a label 30
            // high the window is 160 by 190.
            Size = new Vector2(PICTURE_SIZE.X, PICTURE_SIZE.Y + amount.Height);
            // The picture sits at the top and the amount at the bottom, so together they fill the
            // computed height.
            picture.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Top);
            amount.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Bottom);
        }
    }
}
