/*
 * Congratulates the player on a new rank on an InfoImage plate. The previous rank's plate and the
 * new rank's plate share one spot; after the window is first shown and a delay passes, the old
 * plate fades out while the new one fades in over 1.25 s, and then the old plate is hidden. The
 * new rank's name sits under the plates, and a share button sends the localised share text with
 * that name through the platform sharer.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using System;
using System.Text;
using Ixrivan.Engine.Services.Localization;

namespace ParkingMania.Menu.MenuWindows
{
  internal class RankAdvancedWindow : InfoImage
  {
    /// <summary>
    /// An image showing a rank's picture, fully opaque.
    /// </summary>
    class RankPlate : Ixrivan.Engine.Gui.Element.Image
    {
      public RankPlate(Rank rank)
      {
        Picture = ConstructRankImage(rank);
        Alpha = 1;
      }
    }

    private static readonly Vector2 RANK_PLATE_SIZE = new Vector2(200, 200);
    private static readonly Vector2 SHARE_BUTTON_SIZE = new Vector2(300, 120);

    /// <summary>
    /// The old rank's plate gives way to the new one's, the new rank's name under them; the
    /// share button shares it.
    /// </summary>
    public RankAdvancedWindow(Rank newRank)
    {
      _newRank = newRank;
      var ranks = GCS.RankService.Ranks;
      var title = new Label(MenuPresets.Font28, "rank_advanced");
      title.NormalTextColor = Color.White;
      AddChild(title);
      title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
      // The previous rank in the service's list; for the first rank, index 0 − 1 is clamped to 0,
      // so both plates show the same rank.
      _oldPlate = new RankPlate(ranks[Math.Max(0, ranks.IndexOf(newRank) - 1)]);
      _newPlate = new RankPlate(newRank);
      foreach (var plate in new[] { _oldPlate, _newPlate })
      {
        plate.FixedSize = RANK_PLATE_SIZE;
        AddChild(plate);
        // Both plates sit at the same place, so the cross-fade swaps one for the other.
        plate.SetPosition(0, title.Bottom + MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Center, WindowVAlign.Top);
      }
      // The new plate starts invisible until the animation runs.
      _newPlate.Alpha = 0;
      var name = new Label(MenuPresets.Font28, newRank.Name);
      name.NormalTextColor = MenuPresets.BankImageColor;
      AddChild(name);
      name.SetPosition(0, _newPlate.Bottom + MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Center, WindowVAlign.Top);
      var shareButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.FacebookButtonNormalColor, MenuPresets.FacebookButtonPressedColor,
                                         SHARE_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "rank_share", MenuPresets.Font25);
      shareButton.HorizontalAlignment = HorizontalAlignment.Center;
      shareButton.VerticalAlignment = VerticalAlignment.Center;
      shareButton.NormalTextColor = Color.White;
      shareButton.Clicked += _ => _OnShareButtonClicked();
      AddChild(shareButton);
      // Beside the plate's OK button, in the middle of its bottom.
      shareButton.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.ButtonsTitleOffset, WindowHAlign.Right, WindowVAlign.Bottom);
      Shown += _OnShown;
    }

    /// <summary>
    /// The picture of a rank.
    /// </summary>
    internal static AtlasImage ConstructRankImage(Rank rank)
    {
      // The picture key comes from the rank type's number padded to two digits; type 7, for
      // example, gives ranks/rank07.png.
      return GE.ImageManager[string.Format("ranks/rank{0:00}.png", (int)rank.Type)];
    }

    private Rank _newRank;
    private RankPlate _oldPlate;
    private RankPlate _newPlate;
    /// <summary>
    /// 0, so no delay is requested before the fade.
    /// </summary>
    private float _delayAnimTimeMS = 0;
    private const float RANK_ANIM_TIME = 1250f;

    private void _OnShown(Window window)
    {
      // Unsubscribes itself, so the animation plays only on the first show.
      Shown -= _OnShown;
      GE.SchedulerService.Add(TimeSpan.FromMilliseconds(_delayAnimTimeMS), _StartRankAnim);
    }

    private void _StartRankAnim()
    {
      _RankAnim(0);
      var anim = new MoveBy((int)RANK_ANIM_TIME);
      // Elapsed milliseconds over 1250 give the fade fraction; at 500 ms it is 0.4, leaving the
      // old plate at alpha 0.6 and the new one at 0.4.
      anim.UpdateCallback = ms => _RankAnim(ms / RANK_ANIM_TIME);
      anim.Callback = _RankAnimFinished;
      RunAnimationAction(anim);
    }

    private void _RankAnim(float val)
    {
      _oldPlate.Alpha = 1 - val;
      _newPlate.Alpha = val;
    }

    private void _RankAnimFinished()
    {
      _oldPlate.Hide();
    }

    private async void _OnShareButtonClicked()
    {
      // The localised text keeps the "%s" placeholder.
      string txt = LocalizationService.GetText("RankShareText");
      // Every "&nbsp; " sequence in the rank name is removed before the name replaces %s.
      txt = txt.Replace("%s", _newRank.Name.Replace("&nbsp; ", string.Empty));
      // async void: the click handler returns without waiting, and the sharer's result is not
      // used.
      await PlatformServices.Sharer.ShareAsync(txt, null, true);
    }
  }
}
