using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Platforms.IoC;
using ParkingMania.Platforms.Profile;
using ParkingMania.Services.GameContent;
using System;
using System.Text;

namespace ParkingMania.Menu.MenuWindows
{
  internal class RankAdvancedWindow : InfoImage
  {
    /// <summary>
    /// Image that shows one rank; it is drawn with alpha so it can be faded.
    /// </summary>
    class RankPlate : Ixrivan.Engine.Gui.Element.Image
    {
      public RankPlate(Rank rank)
      {
        Graphic = ConstructRankImage(rank);
        HasAlpha = 1;
      }
    }

    private Rank _newRank;
    private RankPlate _oldPlate;
    private RankPlate _newPlate;
    private float _delayAnimTimeMS = 0;
    /// <summary>
    /// Length of the rank animation, in milliseconds.
    /// </summary>
    private const float RANK_ANIM_TIME = 1250f;

    private void _OnShown(Window window)
    {
    }

    private void _StartRankAnim()
    {
      _RankAnim(0);
    }

    /// <summary>
    /// Driven from 0 by _StartRankAnim.
    /// </summary>
    private void _RankAnim(float val)
    {
    }

    private void _RankAnimFinished()
    {
    }

    /// <summary>
    /// The "%s" placeholder in the localised text is replaced by the new rank name, with every
    /// "&amp;nbsp; " sequence removed first so the shared post carries plain text.
    /// </summary>
    private async void _OnShareButtonClicked()
    {
      // The second argument is the fallback text used when no localised string exists, so it must
      // keep the "%s" placeholder.
      string txt = IoCManager.Resolver.GetService<ILocalisationManager>().GetString("RankShareText", "%s is my rank in Parking Mania - check this out!");
      txt = txt.Replace("%s", _newRank.Name.Replace("&nbsp; ", string.Empty));
      await IoCManager.Resolver.GetService<IFacebookManager>().Share(txt, ResourceManager.GetTexture("Rank_share"));
    }
  }
}
