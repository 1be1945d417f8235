using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Element.Sprite;
using Ixrivan.Engine.Gui.Widget;
using Ixrivan.Engine.Animation;

namespace Ixrivan.Engine.Tools
{
    public static class AnimationXmlLoader
    {
    }
}
