/*
 * Declares an empty XmlTools class with only a parameterless constructor.
 */
namespace Ixrivan.Engine.Tools
{
    public class XmlTools
    {
        public XmlTools()
        {
        }
    }
}
