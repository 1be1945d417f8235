using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Builds windows from XML. Each element names the class of a window, which the window
    /// factory creates; its attributes Name, X, Y, Width and Height set the window's, and its
    /// child elements become its child windows:
    /// &lt;RootWindow Name="menu"&gt;&lt;Window X="10" Y="20" Width="300" Height="100" /&gt;&lt;/RootWindow&gt;.
    /// </summary>
    public class UiXmlLoader
    {
        public const string FOLDER = "Content/Ui";

        private readonly IWindowFactory _windowFactory;

        public UiXmlLoader(IWindowFactory windowFactory)
        {
            _windowFactory = windowFactory;
        }

        /// <summary>
        /// The window tree of Content/Ui/&lt;name&gt;.xml.
        /// </summary>
        public Window Load(string name)
        {
            using (var stream = TitleContainer.OpenStream(Path.Combine(FOLDER, name + ".xml")))
                return Load(XElement.Load(stream));
        }

        /// <summary>
        /// Throws InvalidDataException for an element that names no window class.
        /// </summary>
        public Window Load(XElement element)
        {
            var window = _windowFactory.CreateWindow(element.Name.LocalName);
            if (window == null)
                throw new InvalidDataException("No window class " + element.Name.LocalName);
            window.Name = (string)element.Attribute("Name") ?? window.Name;
            window.Position = new Vector2(_Read(element, "X"), _Read(element, "Y"));
            window.Size = new Vector2(_Read(element, "Width"), _Read(element, "Height"));
            foreach (var child in element.Elements())
                window.AddChild(Load(child));
            return window;
        }

        private static float _Read(XElement element, string attribute)
        {
            var value = (string)element.Attribute(attribute);
            return value == null ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
