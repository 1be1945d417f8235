/*
 * A modal dialog on a darkened background that shows a reward just given: a "reward_given" title
 * over a RewardImage, on an info plate. Setup must be called once before showing it, and closing
 * the plate closes the dialog.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.Utils;
namespace ParkingMania.Menu.MenuWindows
{
    public class RewardGivenWindow : ClosableModalWindow
    {
        private const float BKG_ALPHA = 0.6f;

        public RewardGivenWindow()
            : base("RewardGivenWindow", BKG_ALPHA)
        {
        }

        private RewardInfoImage _infoImage;
        public void Setup(Reward r)
        {
            _infoImage = new RewardInfoImage();
            _infoImage.Setup(r);
            _infoImage.Closed += _OnInfoImageClosed;
            AddChild(_infoImage);
            _infoImage.PlaceInCenterOfParent();
        }
        private void _OnInfoImageClosed()
        {
            // Unsubscribes before Close, so the plate keeps no handler pointing at this window.
            _infoImage.Closed -= _OnInfoImageClosed;
            Close();
        }

        private class RewardInfoImage : InfoImage
        {
            private RewardImage _rewardImage;
            private Ixrivan.Engine.Gui.Element.Label _label;
            public void Setup(Reward r)
        {
                _label = new Ixrivan.Engine.Gui.Element.Label(MenuPresets.Font28, "reward_given");
                _label.NormalTextColor = Color.White;
                AddChild(_label);
                _label.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
                _rewardImage = new RewardImage(r);
                AddChild(_rewardImage);
                // The reward image sits half a margin below the title.
                _rewardImage.SetPosition(0, _label.Bottom + MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Center, WindowVAlign.Top);
            }
        }
    }
}
