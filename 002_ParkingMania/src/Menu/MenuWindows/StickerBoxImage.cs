/*
 * The box that consumable stickers fly into while a booster opens, with a badge counting how many
 * have arrived. Animate moves and fades a sticker onto the box. On arrival, the sticker is hidden,
 * the count is updated and AnimationFinished is raised, which OpenBoosterWindow uses to hand out
 * the next sticker.
 */
using System;
using Ixrivan.Engine.Animation;
using ParkingMania.Gui;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Localization;
namespace ParkingMania.Menu.MenuWindows
{
    public class StickerBoxImage : Window
    {
        private Image _sticker;
        private Image _bottom;
        private Button _num;

        private static readonly Vector2 SIZE = new Vector2(260, 260);
        private const float ANIM_TIME = 0.5f;

        /// <summary>
        /// The box, its bottom in front of the stickers that fall in, and the number of stickers
        /// in it on a badge.
        /// </summary>
        public StickerBoxImage()
            : base("StickerBoxImage")
        {
            Size = SIZE;
            var box = new Image("boosters/box.png");
            box.FixedSize = SIZE;
            AddChild(box);
            _bottom = new Image("boosters/box_bottom.png");
            // The bottom is a third of the box's height, placed at the box's bottom.
            _bottom.FixedSize = new Vector2(SIZE.X, SIZE.Y / 3);
            AddChild(_bottom);
            _bottom.SetPosition(0, 0, WindowHAlign.Left, WindowVAlign.Bottom);
            _num = new Button("boosters/badge.png", "boosters/badge.png", "StickersNum");
            // The badge is a button used as an image and takes no input.
            _num.IsHandlingInput = false;
            AddChild(_num);
            _num.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Top);
            _numLabel = new Label(MenuPresets.Font25, "0");
            _numLabel.NormalTextColor = Color.White;
            _num.AddChild(_numLabel);
            _numLabel.PlaceInCenterOfParent();
        }

        private Label _numLabel;
        private int _stickersNum;

        public event Action AnimationFinished = delegate { };

        /// <summary>
        /// The sticker flies into the box and fades; the badge counts it.
        /// </summary>
        public void Animate(Image sticker)
        {
            _sticker = sticker;
            var from = sticker.RenderNode.WorldBounds;
            var to = RenderNode.WorldBounds;
            // The move is worked out in world bounds and applied to the sticker's own position, so
            // the sticker's centre ends on the box's centre. A 200 × 200 sticker at world (100,
            // 200) over a 260 × 260 box at (1500, 700) moves by (1430, 530).
            var target = sticker.Position + new Vector2(to.MinX - from.MinX + (to.Width - from.Width) / 2, to.MinY - from.MinY + (to.Height - from.Height) / 2);
            // The fade and the move run together over ANIM_TIME; only the move reports its end.
            sticker.RunAnimationAction(new FadeTo(ANIM_TIME, 0));
            sticker.RunAnimationAction(new MoveToEasing(sticker, target, ANIM_TIME, _OnStickerInBox));
        }

        private void _OnStickerInBox()
        {
            _sticker.Hide();
            // The count belongs to this box instance and starts at 0.
            _stickersNum++;
            _numLabel.Text = _stickersNum.ToString();
            _numLabel.PlaceInCenterOfParent();
            // Keeps the bottom and the badge on top of the box's other children.
            _bottom.BringToFront();
            _num.BringToFront();
            AnimationFinished();
        }
    }
}
