/*
 * Builds a Window from a class name; UiSystem implements this interface.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace Ixrivan.Engine.Gui
{
    public interface IWindowFactory
    {
        Window CreateWindow(string className);
    }
}
