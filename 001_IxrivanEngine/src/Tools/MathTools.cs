/*
 * Declares an empty MathTools class with only a parameterless constructor.
 */
namespace Ixrivan.Engine.Tools
{
    public class MathTools
    {
        public MathTools()
        {
        }
    }
}
