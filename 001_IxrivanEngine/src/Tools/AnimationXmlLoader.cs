/*
 * An empty static class in the Tools namespace.
 */
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Animation;

namespace Ixrivan.Engine.Tools
{
    public static class AnimationXmlLoader
    {
    }
}
