/*
 * Plays the 3, 2, 1, go countdown over a lightly darkened modal. Items are pushed in reverse, so
 * popping gives 3 first. Each item starts transparent at double size, fades and shrinks to full
 * size over 0.25 s, stays for 0.5 s, then fades out while shrinking to half size over 0.25 s, and
 * is removed before the next one starts. When the stack is empty the window closes and raises
 * WindowClosed; ForceClose ends the count at once.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using System.Collections.Generic;

namespace ParkingMania.Windows.GameWindows
{
  public class StartCounter : ClosableModalWindow
  {
    private Stack<Image> _countItems;
    private FadeTo _fadeIn;
    private ScaleTo _scaleIn;
    private FadeTo _fadeOut;
    private ScaleTo _scaleOut;

    /// <summary>
    /// Each number grows in, stays this long and shrinks out.
    /// </summary>
    private const float STEP_SECONDS = 0.25f;
    private const float STAY_SECONDS = 0.5f;

    /// <summary>
    /// Counts 3, 2, 1 and go once shown, then closes; WindowClosed tells the count is over.
    /// </summary>
    public StartCounter()
      : base("StartCounter", 0.3f)
    {
      _countItems = new Stack<Image>();
      // "go" is pushed first, so "3" ends up on top.
      foreach (var item in new[] { "go", "1", "2", "3" })
        _CreateCountItem(item);
      Shown += _OnShown;
    }

    private void _CreateCountItem(string imageName)
    {
      // Each item is a plate picture with a label whose text is "count_" plus the item, such as
      // count_3.
      var img = new Image("counter/count_plate", imageName);
      var label = new Label(MenuPresets.Font28, "count_" + imageName);
      label.NormalTextColor = Color.White;
      img.AddChild(label);
      label.PlaceInCenterOfParent();
      _countItems.Push(img);
    }

    private void _OnShown(Window window)
    {
      _NextCountItem();
    }

    private void _NextCountItem()
    {
      if (_countItems.Count == 0)
      {
        Close();
        return;
      }
      var img = _countItems.Pop();
      AddChild(img);
      img.PlaceInCenterOfParent();
      img.Alpha = 0;
      img.Scale = 2;
      _fadeIn = new FadeTo(STEP_SECONDS, 1);
      // When the scale-in ends, the 0.5 s stay is scheduled before the out phase.
      _scaleIn = new ScaleTo(STEP_SECONDS, 1, a => GE.SchedulerService.Add(System.TimeSpan.FromSeconds(STAY_SECONDS), _SecondSection));
      img.RunAnimationAction(_fadeIn);
      img.RunAnimationAction(_scaleIn);
    }

    private void _SecondSection()
    {
      // The current item is read from the scale-in animation's target.
      var img = (Image)_scaleIn.Target;
      // An item already removed, for example by ForceClose, stops the chain here.
      if (img.Parent != this)
        return;
      _fadeOut = new FadeTo(STEP_SECONDS, 0);
      // Shrinks to half size while fading to 0; the end of the shrink removes the item and moves
      // on.
      _scaleOut = new ScaleTo(STEP_SECONDS, 0.5f, a => _LastSection(img));
      img.RunAnimationAction(_fadeOut);
      img.RunAnimationAction(_scaleOut);
    }

    private void _LastSection(Image img)
    {
      if (img.Parent != this)
        return;
      RemoveChild(img);
      _NextCountItem();
    }

    public void ForceClose()
    {
      // The stack is cleared and the images removed first, so any pending step finds its item gone
      // and returns early.
      _countItems.Clear();
      // Iterates over a copy of Children, because the loop removes from it.
      foreach (var child in new List<Window>(Children))
        if (child is Image)
          RemoveChild(child);
      Close();
    }
  }
}
