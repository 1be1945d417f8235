using Ixrivan.Engine.Gui.Element.NineSprites;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Element.Text;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Creates a window from its class name.
    /// </summary>
    public interface IWindowFactory
    {
        Window CreateWindow(string className);
    }
}
